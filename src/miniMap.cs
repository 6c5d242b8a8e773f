/*
 * Each frame copies the x and z position of the object named SKY3 while keeping its own height.
 */
using UnityEngine;

public class miniMap : MonoBehaviour {

	public Transform target;
    void Start () {
	
        target=GameObject.Find("SKY3").transform;
	}
	
	void Update ()
    {
        this.transform.position = new Vector3(target.position.x, this.transform.position.y, target.position.z);
	}
}
