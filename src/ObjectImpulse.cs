/*
 * Pushes a rigidbody object away from the main camera when it is tapped, then ends it after
 * lifeTime seconds. Ending it triggers an ObjectExplosion3D on the same object if there is one,
 * and otherwise deletes the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectImpulse : TouchObject {
	
    public float		force 			= 100000000;	//сила толчка
    public float		lifeTime		= 5;			//время жизни в сек (после чего - смерть)
	
	/// <summary>
	/// -1 means idle. Any value of 0 or more is the time the countdown began.
	/// </summary>
	public float 		startTime		= -1;
	
	
	//-------------------------------------------------------------
	
	override protected void Update_This () {
		if (startTime>=0) {
			float dtime = Time.time-startTime;
			if (dtime>=lifeTime) {
				ObjectExplosion3D ex = gameObject.GetComponent<ObjectExplosion3D>();
				if (ex!=null) {
					ex.activateOnTap();
				} else {
					delete();	
				}
				// Returning to idle means the expiry action fires once per countdown.
				startTime = -1;
			}
		}
	}//Update_This
	
	
	/// <summary>
	/// Starts the countdown without a push, and does nothing if a countdown is already running.
	/// </summary>
	public void WakeUp () {
		if (startTime<0) {
			startTime = Time.time;
		}
	}//WakeUp
	//---------------------------------------------
	
	override protected void onTapAction () {
		if (startTime<0 && GetComponent<Rigidbody>()!=null) {
			startTime = Time.time;
			// The unit direction from the camera to the object, so the push always sends the
			// object away from the viewer.
			Vector3 dd = (transform.position	- Camera.main.transform.position).normalized;
			GetComponent<Rigidbody>().AddForce(dd*force);
		}
	}
	
}//ObjectImpulse
