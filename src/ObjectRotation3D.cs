/*
 * Starts the object at a random angle about rotationAxis, then turns it at a steady rate of one
 * full circle every rotationTime seconds.
 */
using UnityEngine;

public class ObjectRotation3D : ObjBase {
	
	public Vector3 		rotationAxis = Vector3.up;	//ось вращения
    public float		rotationTime = 30;	//время полного круга в с

	//--------------------------------------------------------

	
    void Start () {
    	// The random start angle means copies of the object don't turn in step.
    	transform.Rotate(rotationAxis, UnityEngine.Random.Range(0,360), Space.Self);
    }//Start
    
    //-----------------------------------------------------------
    
    void Update () {
    	// This is degrees for this frame. With rotationTime 30, the rate is 12° per second
    	// whatever the frame rate.
    	float angle =  Time.deltaTime*360 / rotationTime;
    	transform.Rotate(rotationAxis, angle, Space.Self);
    }//Update
}
