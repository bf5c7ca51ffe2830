/*
 * Turns off the tap message and instead sends a message named after its tag on tap, then plays its
 * Animation when it receives that tag plus "-RUN".
 */
using UnityEngine;

public class TouchObjectTag : TouchObject {

	void Awake () {
		onTapMessageOn = false;
	}
	
	protected override void Update_This(){
	}
	
	protected override void onTapAction(){
		SendMessage( tag );
	}
	
	protected override void CatchMessage( string message ){
		if(message == tag + "-RUN"){
			GetComponent<Animation>().Play();
		}
	}
}
