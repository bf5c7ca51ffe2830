/*
 * When messageToConnect arrives, moves this object under the object named connectToName. An empty
 * message name, or no object with that name, leaves it as it is.
 */
using UnityEngine;

public class ObjectConnectTo : ObjBase {

	public string messageToConnect;
	public string connectToName;

	private void connectTo(){
		GameObject obj=GameObject.Find(connectToName);
		if(obj!=null){
			transform.parent=obj.transform;
		}
	}

	override protected void CatchMessage (string message)
	{
		if (messageToConnect != null && messageToConnect.Length > 0) {
			if(messageToConnect==message){
				connectTo();
			}
		}
	}
}
