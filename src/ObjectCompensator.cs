using UnityEngine;

public class ObjectCompensator : ObjBase {

	public Vector3 rateXYZ=new Vector3(0.5f,0.5f,0.5f);
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame pulls local rotation x, y and z back by the world rotation scaled by rate and
		// frame time.
		Vector3 rate=rateXYZ*Time.deltaTime;
		// A root object has no parent and is left as it is.
		if(transform.parent!=null){
			Quaternion rotation=transform.rotation;
			Quaternion localRotation=transform.localRotation;
			transform.localRotation=new Quaternion(localRotation.x-rotation.x*rate.x,
			                                       localRotation.y-rotation.y*rate.y,
			                                       localRotation.z-rotation.z*rate.z,
			                                       rotation.w);
		}
	}
}
