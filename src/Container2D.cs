/*
 * Keeps one lazily created object in front of the main camera, scaled so that one local unit spans
 * one screen pixel, as a parent for screen-space objects. Add, getContainer and Clear all work on
 * this shared static instance. Add and getContainer create it on demand, and its Start later
 * attaches it to the camera and sets its scale.
 */
using UnityEngine;

public class Container2D : ObjBase {
	
	private static Container2D container2D;

    private float dL = 50;
	
	private void Start() {
		Transform cameraTransform = Camera.main.transform;

        transform.parent = cameraTransform;
		
		transform.position = cameraTransform.position;
		transform.rotation = cameraTransform.rotation;

        // dL is the distance in front of the camera, and rescale uses the same value.
        transform.localPosition += Vector3.forward * dL;

        rescale();
	}

	private void rescale() {
        float scale = 1;

        if (Camera.main.orthographic)
        {
            scale = 2 * Camera.main.orthographicSize / Screen.height;
        }
        else {
            float fov_radians = Mathf.PI * Camera.main.fieldOfView / 180;
            // This is the height visible at distance dL divided by the screen's pixel height. A
            // 60° field of view gives about 57.7 units, or about 0.053 per pixel on a 1080-pixel
            // screen.
            scale = 2 * dL * Mathf.Tan(fov_radians / 2) / Screen.height;
        }

        transform.localScale = Vector3.one * scale;
    }
	
	
	
	private static void init() {
		if(Container2D.container2D == null) {
			GameObject obj = new GameObject("CONTAINER 2D");
			container2D = obj.AddComponent<Container2D>();
		}
	}
	
	
	public static void Add(GameObject obj) {
		Container2D.init();
		
		Vector3 containerScale = Container2D.container2D.transform.localScale;
		Vector3 objScale = obj.transform.localScale;
		
		// The object's scale is multiplied by the container's before parenting. Assigning the
		// parent keeps the world transform, so the object's own scale ends up measured in
		// container units.
		obj.transform.localScale = new Vector3(containerScale.x * objScale.x, containerScale.y * objScale.y, containerScale.z * objScale.z);
		
		obj.transform.position = Container2D.container2D.transform.position;
		obj.transform.rotation = Container2D.container2D.transform.rotation;
		obj.transform.parent = Container2D.container2D.transform;
	}
	
	
	public static GameObject getContainer() {
		init();
		
		return container2D.gameObject;
	}
	
	
	public static void Clear() {
		if(container2D != null) {
			// Runs from the last child down, so the remaining indices stay valid if deletion
			// detaches a child immediately.
			for(int i=container2D.transform.childCount-1; i>=0; i--) {
				GameObject obj = container2D.transform.GetChild(i).gameObject;
				ObjBase.Delete(obj);
			}
		}
	}
}
