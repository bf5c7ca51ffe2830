/*
 * Makes the object hop straight up in local space and come back under constant deceleration. A
 * jump starts from a tap, from the message named messageToStart, or at Start when startOnAwake is
 * set. onTapAction works out the motion constants and the start pose. Update_This then moves the
 * object until jumpTime has passed, and either restarts the hop (loop) or ends it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectJump : TouchObject {
	
    public float 		jumpHeight 		= 200;		//высота прыжка
    public float 		jumpTime		= 1;		//длительность прыжка в сек
    
    public string		messageToStart;				//send to object by SendMessage
	public string		onLoopMessage;
	
	public bool 		startOnAwake	= false;	//start immediately
	public bool 		loop			= false;	//jump is loop
	
	
    private Vector3		startPos = Vector3.zero;
    private float		startTime = -1;
    
    private float		v;
    private float		w;
    private bool		onJump = false;
	
	//-------------------------------------------------------------
	
	void Start () {
		if (startOnAwake) {
			onTapAction();
		}
	}//Start
	
	override protected void Update_This () {
		
		if (onJump) {
			// onTapMessageOn is cleared for the whole jump and set back only when a jump that does
			// not loop finishes.
			onTapMessageOn = false;
			float dtime = Time.time - startTime;
			if (dtime<jumpTime) {
				// Height after dtime seconds: v*dtime - w*dtime*dtime/2.
				float dd = v*dtime - w*dtime*dtime/2;
				transform.localPosition = new Vector3(startPos.x, startPos.y + dd, startPos.z);	
			} else {
				transform.localPosition = startPos;
				// A looping jump restarts from startPos and sends onLoopMessage, if it is set,
				// once per hop.
				if (loop) {
					startTime = Time.time;
					if (onLoopMessage!=null && onLoopMessage.Length>0) SendMessage(onLoopMessage);	
				} else {
					onJump = false;
					onTapMessageOn = true;
				}
			}
		}
	}//Update_This
	
	override protected void onTapAction () {
		// A tap during a jump is ignored.
		if (!onJump) {
			float T = jumpTime*0.5f;
			// T is half the jump, so w=2h/T² and v=2h/T. With h=200 and jumpTime=1: T=0.5, w=1600
			// and v=800. At 0.5 s the height is 400-200=200, the peak, and at 1 s it is 800-800=0,
			// so the object lands.
			w = 2*jumpHeight/Mathf.Pow(T, 2);
			v = jumpHeight/T + w*T/2;
			startPos = transform.localPosition;
			startTime = Time.time;
			onJump = true;
		}
	}//onTapAction
	
	override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			onTapAction();
			playAudio();	
		}
	}//CatchMessage
	
}
