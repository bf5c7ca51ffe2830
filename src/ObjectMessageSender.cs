/*
 * Changes the tap message to the next entry of onTapMessageSet on each tap. Once the list runs
 * out, it clears the message and turns off the collider.
 */
using UnityEngine;

public class ObjectMessageSender  : TouchObject {
	public string[]			onTapMessageSet;
	
	//-------------------------------------------
	int count;
	//-------------------------------------------
	
	
	void Awake () {
		// The first entry is in place before any tap happens.
		if (onTapMessageSet!=null && onTapMessageSet.Length>0) onTapMessage=onTapMessageSet[0];
	}//Awake
	
	//------------------------------------------
	
	override protected void onTapAction () {
		if (onTapMessageSet!=null && onTapMessageSet.Length>0) {
			// count starts at 0, so the first tap sets entry 0 again and tap n sets entry n-1. The
			// tap that makes count equal Length clears the message.
			if (count<onTapMessageSet.Length) {
				onTapMessage = onTapMessageSet[count];
			} else {
				onTapMessage = null;
				if (GetComponent<Collider>()!=null) GetComponent<Collider>().enabled=false;
			}
			++count;
		}
	}//onTapAction
	
}//class
