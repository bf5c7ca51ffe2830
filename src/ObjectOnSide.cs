/*
 * At Start, pins the object to chosen screen edges by converting half the screen width and height
 * to world units. With NONE, the object's own coordinate on that axis is left as it is.
 */
using UnityEngine;

public class  ObjectOnSide : TouchObject{
	public enum AlignX {
		NONE,
		LEFT,
		RIGHT
	}//Align
	
	public enum AlignY {
		NONE,
		BOTTOM,
		TOP
	}//Align	
	
	public 		AlignX			alignX;
	public 		AlignY			alignY;
	//-------------------------------------------
	
	float screen2World(float xy) {
		// Both axes are converted with screenToWorldX.
		return screenToWorldX(xy);
	}//screen2World
	
	//-------------------------------------------
	
	void Start () {
		float x = screen2World(Screen.width/2f);
		float y = screen2World(Screen.height/2f);
		
		Vector3 p = transform.position;
		switch (alignX) {
		case AlignX.LEFT:
			// Using -x and +x places the two edges symmetrically about world zero on that axis.
			p.x = -x;
			break;
		case AlignX.RIGHT:
			p.x = x;
			break;
		}//switch
		
		switch (alignY) {
		case AlignY.BOTTOM:
			p.y = -y;
			break;
		case AlignY.TOP:
			p.y = y;
			break;
		}//switch
		transform.position = p;
	}//Start
	//-------------------------------------------
}//ObjectOnSide
