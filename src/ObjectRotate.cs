using UnityEngine;

public class ObjectRotate : TouchObject {
    public float		rotationTime 	= 1;		//время полного поворота в сек
    public float		rotationNumber 	= 1;		//количество оборотов
    public int			dir				= 1;		//направление по или против часовой
	public bool 		startOnAwake 	= false;	//start immediately
	public string		messageToStart;				//send to object by SendMessage
	public bool 		loop 			= false;	//rotate in loop
	public bool 		linear 			= false;	//linear easing
	
    private float		startTime = -1;
    
	
	//-------------------------------------------------------------
	
	void Awake () {
		if (startOnAwake) {
			activate();
		}
	}//Awake
	
	//---------------------------------------
	
	void activate () {
		// A new tap is ignored while the previous rotation is still running.
		if (startTime<0 || Time.time > startTime+rotationTime) {
			startTime = Time.time;
			
			string looptype = "none";
			
			string easetype = "easeInOutSine";
			if (linear) {
    			easetype = "linear";
			} else {
				easetype = "easeInOutSine";
			}
			
			// Looping forces linear easing so the repeats join without a pause.
			if (loop) {
				looptype = "loop";
    			easetype = "linear";
			}

			// iTween RotateBy counts the amount in full turns, so 1 means 360 degrees about z.
			iTween.RotateBy(gameObject, ObjBase.Hash("amount", new Vector3(0, 0, rotationNumber*dir), "time", rotationTime,"looptype", looptype, "easetype", easetype));
		}
	}//activate
	
	
	override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			// Goes through activateOnTap rather than calling activate directly.
			activateOnTap();
		}
	}//CatchMessage
	
	
	override protected void onTapAction () {
		activate();
	}//onTapAction
}
