/*
 * At Start, uses iTween to raise the object by height in local space at a steady rate over flyTime
 * while fading it out, then deletes it when the move completes. It can also keep turning the
 * object toward the camera each frame.
 */
using UnityEngine;

public class ObjectOutFly : ObjBase {
    public float	height = 100f;
    public float 	flyTime = 1;		//время взлета в сек
    public bool		faceToScreen = true;
    
	//-------------------------------------------------------------
	
	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition+Vector3.up*height, 
			"easetype", "linear", "islocal", true, "time", flyTime, "oncomplete", "onComplete"));
		// The fade finishes at 95% of flyTime, so the object is fully transparent before it is
		// removed.
		iTween.FadeTo(gameObject, 0, flyTime*0.95f);
	}//Start
    
    /// <summary>
    /// iTween calls this by the name given as "oncomplete".
    /// </summary>
    void onComplete () {
    	Delete();
    }//onComplete
    //-------------------------------------------------------------
    
    void Update () {
    	if (faceToScreen && Camera.main!=null) { 
    		Vector3 toCamera = Camera.main.transform.position-transform.position;
    		// The forward axis points away from the camera.
    		transform.rotation = Quaternion.LookRotation(-toCamera);
    	}
    }//Update

}//ObjectOutFly
