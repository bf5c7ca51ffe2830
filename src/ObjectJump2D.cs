/*
 * Throws the object along jumpVector and back in world space within jumpTime, while its scale
 * swells toward scaleTo and returns. onTapAction records the start pose and works out the motion
 * constants for each axis. Update_This applies them until the time runs out, then snaps the object
 * back to the recorded position and scale.
 */
using UnityEngine;

public class ObjectJump2D : TouchObject {
	
    public Vector3		jumpVector = Vector2.one*100;	//вектор перемещения
    public float		scaleTo = 1;					//до какого размера разбухнуть
    public float		jumpTime = 1;					//длительность прыжка в сек
    
    public string		messageToStart;					//send to object by SendMessage
	
    private Vector3 	startPos = Vector3.zero;
    private Vector3 	startScale = Vector3.one;
	private Vector3 	vs = Vector3.zero;
	
    private float		startTime = -1;
    
    private float		vx;
    private float		vy;
    private Vector3		ws = Vector3.zero;
    private float		wx;
    private float		wy;
    private bool		onJump = false;
	
	//-------------------------------------------------------------
	
	override protected void Update_This () {
		
		if (onJump) {
			float dtime = Time.time - startTime;
			if (dtime<jumpTime) {
				float ddx = vx*dtime - wx*dtime*dtime/2;
				float ddy = vy*dtime - wy*dtime*dtime/2;
				// The scale offset at time t is 2d·t/T - d·t²/T². It reaches d at the midpoint and
				// returns to 0 at jumpTime.
				Vector3 dds = vs*dtime - ws*dtime*dtime/2;
				transform.position = new Vector3(startPos.x + ddx, startPos.y + ddy, startPos.z);
				transform.localScale = startScale+dds;
			} else {
				// Ending on the exact recorded pose avoids leftover drift from the last frame.
				transform.position = startPos;
				transform.localScale = startScale;
				onJump = false;
  				onTapMessageOn = true;
			}
		}
	}//Update_This
	
	override protected void onTapAction () {
		// A tap during a jump is ignored.
		if (!onJump) {
			startScale = transform.localScale;
			startPos = transform.position;
			startTime = Time.time;
			onJump = true;
			float T = jumpTime*0.5f;
			// These are the same formulas as a vertical hop: each axis peaks at its jumpVector
			// component halfway through and returns to 0 at jumpTime.
			wx = 2*jumpVector.x/Mathf.Pow(T, 2);
			vx = jumpVector.x/T + wx*T/2;
			wy = 2*jumpVector.y/Mathf.Pow(T, 2);
			vy = jumpVector.y/T + wy*T/2;
			// d is the scale change needed. For example, scaleTo 1.5 from scale 1 gives d=0.5 on
			// each axis, so the object is 1.5 at the midpoint and 1 again at the end.
			Vector3 dd = scaleTo*Vector3.one - startScale;
			ws = 2*dd/Mathf.Pow(T, 2);
			vs = 2*dd/T;
		}
	}//onTapAction
	
	
	
	override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			onTapAction();
		}
	}//CatchMessage
	
}
