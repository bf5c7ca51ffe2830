/*
 * Moves every child of this object around an ellipse fitted to the children's starting positions,
 * so the group circles in a round dance. init runs once from Start and records each child's
 * starting angle and a per-child scale factor, measured from the centre of the children's bounding
 * box. Each Update then turns all children by the same angle, taken from the time since the
 * current turn began. A full turn takes rotationTime seconds, and only x and y are driven.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectHorovod : TouchObject {
	
    public float		rotationTime 	= 1f;	//время полного круга в с
    public int			dir				= 1;	//направление вращения
    
    private float		x0=0;
    private float		y0=0;
    private float		a=1;
    private float		b=1;
    private float[]		angle;
    private float[]		rate;
    
    private float		startTime;
    
    //----------------------------------------------------
    
    void Start () {
    	// Any positive dir becomes 1 and zero or a negative dir becomes -1, so one cycle is
    	// exactly one full turn in either direction.
    	if (dir>0) {
    		dir = 1;
    	} else {
    		dir = -1;
    	}
    	init ();
    	startTime = Time.time;
    }//Start
    
    //----------------------------------------------------
    //координаты начальной окружности
    
    void init () {
    	float	x1=0;
    	float	y1=0;
    	float	x2=0;
    	float	y2=0;
    	
    	// Builds the bounding box of the children's world positions, with x1/y1 as the maxima and
    	// x2/y2 as the minima, seeded from child 0.
    	for (int i=0; i<transform.childCount; i++) {
    		Vector3 pos = transform.GetChild (i).transform.position;
    		if (i==0) {
    			x1 = x2 = pos.x;
    			y1 = y2 = pos.y;
    		} else {
    			x1 = Mathf.Max (x1, pos.x);
    			x2 = Mathf.Min (x2, pos.x);
    			y1 = Mathf.Max (y1, pos.y);
    			y2 = Mathf.Min (y2, pos.y);
    		}
    	}
    	x0 = (x2+x1)/2;
    	y0 = (y2+y1)/2;
    	// a and b are the semi-axes of the ellipse inscribed in that box.
    	a = Mathf.Abs(x1-x2)/2;
    	b = Mathf.Abs(y1-y2)/2;
    	
    	angle = new float[transform.childCount];
    	rate = new float[transform.childCount];
    	for (int i =0; i<transform.childCount; i++) {
    		Vector3 pos = transform.GetChild (i).transform.position;
    		//тригонометрия!
    		angle[i] = Mathf.Atan2 (pos.y-y0, pos.x-x0);
    		// ellipseRadius is the ellipse radius along this child's angle, and distance is the
    		// child's actual distance from the centre.
    		float ellipseRadius = Mathf.Sqrt (Mathf.Pow(a*Mathf.Cos (angle[i]), 2) + Mathf.Pow(b*Mathf.Sin (angle[i]), 2));
    		float distance = Mathf.Sqrt (Mathf.Pow(pos.x-x0, 2) + Mathf.Pow(pos.y-y0, 2));
    		
   			// rate keeps each child on its own scaled copy of the ellipse. For example, with a=2
   			// and b=1, a child 1 unit right of centre has angle 0, ellipseRadius 2 and distance 1,
   			// so rate is 0.5 and it circles at half size.
   			rate[i] = distance/ellipseRadius;
    	}
    }//init
    //----------------------------------------------------    
    
    void Update () {
    	
    	float dtime = Time.time - startTime;
    	
    	// Resetting after one period keeps the angle bounded. Because a period is a whole turn,
    	// the positions stay continuous across the reset.
    	if (dtime >= rotationTime) {
    		startTime = Time.time;
    		dtime = 0;
    	}
    	
    	for (int i=0; i<transform.childCount; i++) {
    		Transform tt = transform.GetChild (i);
    		Vector3 ps = tt.position;
    		// With rotationTime 1 and dtime 0.25, the child is a quarter turn past its start
    		// angle, in the direction set by dir.
    		float angle_1 = angle[i] + dir*Mathf.PI*2*dtime/rotationTime;
    		ps.x = x0 + rate[i] * a*Mathf.Cos(angle_1);
    		ps.y = y0 + rate[i] *b*Mathf.Sin(angle_1);
    		tt.position = ps;
    	}
    }//Update
    
}
