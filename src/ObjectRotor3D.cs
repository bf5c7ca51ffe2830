using UnityEngine;

public class ObjectRotor3D : TouchObject {
	protected override void onSlideAction(Vector2 delta) {
		print("==== onSlide: "+delta.magnitude);
		float d=(gameObject.transform.position-Camera.main.transform.position).magnitude;
		// Drag distance is turned into an angle as seen from the camera, so far objects turn less
		// for the same swipe; Rotate takes degrees.
		float a=2*Mathf.Atan2(0.5f*delta.x,d)*Mathf.Rad2Deg;
		gameObject.transform.Rotate(Vector3.down, a);
	}
}
