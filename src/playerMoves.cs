/*
 * Moves and turns the character from touch drags, splitting the screen at its middle: the left
 * half sets a move offset and the right half sets a turn rate. Each drag records its origin on
 * Began and updates the offset from that origin on Moved, and lifting the finger that started a
 * drag clears its offset. Update applies the stored move offset before reading this frame's
 * touches.
 */
using UnityEngine;

public class playerMoves : MonoBehaviour {
    private float _halfWidth;
    private Vector2 touchPos_l;
    private Vector2 theTouch_l;
    private Vector2 origin_l;
    private Vector2 diff_l;
    private Vector2 touchPos_r;
    private Vector2 theTouch_r;
    private Vector2 origin_r;
    private Vector2 diff_r;
    /// <summary>
    /// Finger ids of the touches that started the current move and turn drags; each stays -1 until
    /// such a drag begins.
    /// </summary>
    private int moveFinger = -1;
    private int turnFinger = -1;
    private float speed = 1.6f;
    public GUITexture jumpBtn;
    private CharacterController characterController;
    private Animation skyAnimation;
    private SkyState SkyState;
    private void Start ()
	{
        this.SkyState = GameObject.Find("SKY3").GetComponent<SkyState>();
        this.skyAnimation = base.GetComponent<Animation>();
        // Sets speed per character number 1–10; any other number keeps 1.6.
        if (CharacterSelectMgr.characterNumber == 1)
        {
            this.speed = 1.6f;
        }
        else if (CharacterSelectMgr.characterNumber == 2)
        {
            this.speed = 1.6f;
        }
        else if (CharacterSelectMgr.characterNumber == 3)
        {
            this.speed = 1.8f;
        }
        else if (CharacterSelectMgr.characterNumber == 4)
        {
            this.speed = 1.4f;
        }
        else if (CharacterSelectMgr.characterNumber == 5)
        {
            this.speed = 1.2f;
        }
        else if (CharacterSelectMgr.characterNumber == 6)
        {
            this.speed = 1.4f;
        }
        else if (CharacterSelectMgr.characterNumber == 7)
        {
            this.speed = 2.0f;
        }
        else if (CharacterSelectMgr.characterNumber == 8)
        {
            this.speed = 1.2f;
        }
        else if (CharacterSelectMgr.characterNumber == 9)
        {
            this.speed = 1.2f;
        }
        else if (CharacterSelectMgr.characterNumber == 10)
        {
            this.speed = 1.0f;
        }
        // Screen width is read only once, so the left/right split does not follow later resolution
        // changes.
        this._halfWidth = Screen.width * 0.5f;
        this.touchPos_l = new Vector2(0f, 0f);
        this.theTouch_l = new Vector2(0f, 0f);
        this.origin_l = new Vector2(0f, 0f);
        this.diff_l = new Vector2(0f, 0f);
        this.touchPos_r = new Vector2(0f, 0f);
        this.theTouch_r = new Vector2(0f, 0f);
        this.origin_r = new Vector2(0f, 0f);
        this.diff_r = new Vector2(0f, 0f);
        this.characterController = base.GetComponent<CharacterController>();
    }

    private void Update()
    {
        // Translate moves in local space, and the offset is origin minus current. A drag 100 px up
        // gives diff_l.y = -100, which at speed 1.6 moves forward 1.6 units per second; a drag 100
        // px right gives diff_l.x = -100 and moves right at the same rate.
        this.transform.Translate(Vector3.forward * this.speed * Time.deltaTime * this.diff_l.y * -0.01f);
        this.transform.Translate(Vector3.left * this.speed * Time.deltaTime * this.diff_l.x * 0.01f);

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // The _l and _r copies hold the same touch; which one is used depends on the half
                // the touch is on this frame, not the half it started on.
                this.touchPos_l = Input.GetTouch(i).position;
                this.theTouch_l.x = this.touchPos_l.x;
                this.theTouch_l.y = this.touchPos_l.y;
                this.touchPos_r = Input.GetTouch(i).position;
                this.theTouch_r.x = this.touchPos_r.x;
                this.theTouch_r.y = this.touchPos_r.y;

                // A drag ends with the finger that began it, on whichever half it lifts or is
                // cancelled.
                if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    if(Input.GetTouch(i).fingerId == this.moveFinger)
                    {
                        diff_l.x = 0;
                        diff_l.y = 0;
                    }
                    if(Input.GetTouch(i).fingerId == this.turnFinger)
                    {
                        diff_r.x = 0;
                    }
                }

                if (this.touchPos_l.x < this._halfWidth)
                {
                    if(Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        origin_l = theTouch_l;
                        moveFinger = Input.GetTouch(i).fingerId;
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        // Any touch moving on the left half is measured from the last origin_l
                        // recorded, and a stationary finger keeps the last offset, so movement
                        // continues.
                        diff_l.x = origin_l.x - theTouch_l.x;
                        diff_l.y = origin_l.y - theTouch_l.y;
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        diff_l.x = 0;
                        diff_l.y = 0;
                    }
                }
                else
                {
                    // Rotation uses the turn rate from before this touch's update, in degrees per
                    // second about the down axis, applied once per right-half touch each frame. A
                    // drag 50 px left gives diff_r.x = 50 and turns the character left at 50°/s.
                    transform.Rotate(Vector3.down * diff_r.x * Time.deltaTime);
                    if(Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        origin_r = theTouch_r;
                        turnFinger = Input.GetTouch(i).fingerId;
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        diff_r.x = origin_r.x - theTouch_r.x;
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                        // Unlike the left side, a still finger here moves the turn origin to where
                        // it rests while keeping the last rate, so the next move is measured from
                        // this point.
                        origin_r = theTouch_r;
                    }
                    else if(Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        diff_r.x = 0;
                    }
                }

                if (this.jumpBtn.HitTest(Input.GetTouch(i).position))
                {
                    if(Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                    }
                }

            }
        }
    }
}
