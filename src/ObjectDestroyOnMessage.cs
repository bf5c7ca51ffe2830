/*
 * Marks itself when messageToDestroy arrives, and deletes its game object on the next Update
 * rather than inside the message handler.
 */
using UnityEngine;

public class ObjectDestroyOnMessage : ObjBase {

	public string messageToDestroy;

	private bool killThis;

	// Update is called once per frame
	void Update () {		
		if (killThis) {					
			ObjBase.Delete(gameObject);
		}
	}

	override protected void CatchMessage (string message){
		if (message != null && message.Length > 0) {
			if(messageToDestroy==message){
				killThis=true;
			}
		}
	}
}
