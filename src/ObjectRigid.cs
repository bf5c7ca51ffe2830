/*
 * Gives the rigidbody a spin about the z axis when touched. The spins are spaced at least
 * delayAnimation seconds apart.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectRigid : TouchObject {

	public float 		torqueForce=10; //толчок
	public float 		delayAnimation;	//пауза между анимациями
	
	/// <summary>
	/// dTime grows with frame time and is capped at delayAnimation. It starts at 0, so the first
	/// spin needs delayAnimation seconds to pass unless that value is 0.
	/// </summary>
	private float 		dTime;				//дельта времени толчка
	
	//------------------------------------------
	
	override protected void onTouchAction () {
		if (dTime>=delayAnimation) {
	    	// AddTorque works in world space, so the spin is about world z.
	    	GetComponent<Rigidbody>().AddTorque (0,0,torqueForce);
			dTime = 0;
			print("rigid torqued");
		}
	}//onTouch
	
	//-------------------------------------------
	
	override protected void Update_This () {
		dTime = Mathf.Min(dTime+Time.deltaTime, delayAnimation);
	}//Update_This
}
