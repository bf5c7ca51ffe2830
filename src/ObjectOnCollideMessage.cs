using UnityEngine;

public class ObjectOnCollideMessage : ObjBase {
	public string onCollisionMessage;
	public string[] ignoredNames;
	
	void OnCollisionEnter(Collision collision) {
		// Sends nothing unless ignoredNames has at least one entry. A collider whose name matches
		// any entry is skipped.
		if (onCollisionMessage!=null && ignoredNames!=null && ignoredNames.Length>0) {
			bool ok = true;
			for (int i=0; i<ignoredNames.Length; ++i) {
				if (ignoredNames[i]==collision.collider.name) {
					ok = false;
				}
			}
			if (ok) {
				Debug.Log(collision.collider.name);
				SendMessage(onCollisionMessage);	
			}
		}
    }
}
