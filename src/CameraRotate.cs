/*
 * Tilts the attached object about its local X axis from vertical drags on the right half of the
 * screen. Update applies the stored offset diff.y every frame, then scans all touches: a
 * right-half touch that begins records its height and finger id, a move sets the offset, a pause
 * re-bases the start point and an end clears it.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {

	float _halfWidth;
	public int speed = 2;
	Vector2 touchPos;
	Vector3 theTouch;
	Vector3 origin;
	Vector3 diff;
	int fingerId = -1;

	void Start () {
	
		// Computed once here; touches with x above it count as the right half.
		_halfWidth = Screen.width * 0.5f;
		touchPos = new Vector3(0,0,0);
		theTouch = new Vector3(0,0,0);
		origin = new Vector3(0,0,0);
		diff = new Vector3(0,0,0);
	}
	

	void Update () {
	
		// Rotation keeps going each frame in proportion to the last drag offset, until the touch
		// that began it ends or is cancelled, on either half.
		transform.Rotate(Vector3.right * speed * Time.deltaTime *diff.y*0.5f);   
		if(Input.touchCount > 0)
	    {
	        for(int i=0; i<Input.touchCount; i++)
	        {
	            touchPos = Input.GetTouch(i).position;
	            	theTouch.x = touchPos.x;
					theTouch.y = touchPos.y;
				if(Input.GetTouch(i).fingerId == fingerId && (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled))
				{
					diff.y = 0;
				}
				if(touchPos.x > _halfWidth){
					if(Input.GetTouch(i).phase == TouchPhase.Began)
	                {
						origin.y = theTouch.y;
						fingerId = Input.GetTouch(i).fingerId;

	                }
	                else if(Input.GetTouch(i).phase == TouchPhase.Moved)
                	{
						// Dragging down gives a positive offset, e.g. origin 400 and touch 300
						// give 100, so with speed 2 the object turns 2*100*0.5 = 100 degrees per
						// second.
						diff.y = origin.y-theTouch.y;

                	}
                	else if(Input.GetTouch(i).phase == TouchPhase.Stationary)
                	{
                    	// Re-basing on a pause makes the next move measure from where the finger
                    	// rested, not from where it began.
                    	origin = theTouch;

                	}
                	else if(Input.GetTouch(i).phase == TouchPhase.Ended)
                	{
                    	diff.y = 0;
                	}    
				}
	        }

	    }
	}
}
