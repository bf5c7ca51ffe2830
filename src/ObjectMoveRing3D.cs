using UnityEngine;

/// <summary>
/// Circles in the XZ plane at a constant height, once per moveTime, turning to face viewPoint.
/// </summary>
public class ObjectMoveRing3D : ObjBase {
    public float 		moveTime = 10;	//весь полный частный круг в сек
	
	public bool			viewToPoint = true;		//all around point
	public Vector3		viewPoint = Vector3.zero;
	
	private float		startTime = -1;
    
	private float 		a0;	//начальный угол
	private float 		radius;
	
    
	//-----------------------------------------------------------
	
	// Use this for initialization
	void Start () { }//Start
	
	//-----------------------------------------------------------
	
	// Update is called once per frame
	void Update () {
		// The first frame only records the radius and start angle, so motion begins on the next
		// frame.
		if (startTime<0) {
			startTime = Time.time;
			
			// The radius is the distance to viewPoint in the XZ plane, and the start angle is taken
			// about viewPoint.
			radius = new Vector2(viewPoint.x-transform.position.x, viewPoint.z-transform.position.z).magnitude;
    	
	    	float z = transform.position.z-viewPoint.z;
	    	float x = transform.position.x-viewPoint.x;
    	
    		a0 = Mathf.Atan2(z, x);
    		
		} else {
    		float dt = Time.time-startTime;
	    	
	    	//magic two rows - restart for new periodic number
	    	if (dt>=moveTime) {
	    		startTime = Time.time;
	    		dt = 0;
	    	}
	    	
	    	float a = 2*Mathf.PI*dt/moveTime;
		    float xx = viewPoint.x+radius*Mathf.Cos(a0+a);
		    float zz = viewPoint.z+radius*Mathf.Sin(a0+a);
		    
		    float yy = transform.position.y;
			
			transform.position = new Vector3(xx, yy, zz);
			
			Vector3 delta = viewPoint-transform.position;
			transform.rotation = Quaternion.LookRotation(delta);
		}
	}//Update
	
	
	
}//class
