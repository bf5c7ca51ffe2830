using UnityEngine;

public class ObjectOnCollideMessage : ObjBase {
	public string onCollisionMessage;
	public string[] ignoredNames;
	
	void OnCollisionEnter(Collision collision) {
		// A collider whose name matches any entry of ignoredNames is skipped.
		if (onCollisionMessage!=null && ignoredNames!=null) {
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
