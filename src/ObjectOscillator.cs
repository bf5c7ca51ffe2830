/*
 * Shakes the object around its local position at the time it starts. The shake is oscillNum sine
 * cycles within actionTime, and its amplitude fades linearly to zero unless loop is set. activate,
 * reached from Start, a tap or messageToStart, picks the direction signs and records the start
 * position. Update_This adds getVector's offset each frame and snaps the object back at the end of
 * each cycle. When a run that does not loop ends, it sends messageOnFinish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectOscillator : TouchObject {
	
    public float 		maxDX 		= 20;		//разброс по горизонтали в ед.мира
    public float 		maxDY		= 20;		//разброс по вертикали
    public float 		actionTime	= 1;		//время одного цикла колебания
    public float		oscillNum	= 3;		//количество циклов колебания
	public float 		dir			= 0;		//0= RND; 1= right; -1= left
	
	public string		messageToStart;				//send to object by SendMessage
	public string		messageOnFinish;			//if not loop - then send message
	public bool			startOnAwake = false;		//if true - start on Awake
	public bool 		loop 			= false;	//oscillate in loop
	public bool 		half 			= false;	//oscillate in one direction

    private bool		isON = false;
    private Vector3		startPosition = Vector3.zero;
    
    private float		startTime;
    
    /// <summary>
    /// These are the direction multipliers for the current run, set in activate.
    /// </summary>
    private float 		dirSignX=1;
    private float 		dirSignY=1;
	
    
    //---------------------------------------------------
    
    void Start () {
    	if (startOnAwake) activate();
    }//Start
    
    //-----------------------------------------------------------
    
    override protected void Update_This () {
    	if (isON) {
      		float dtime = Time.time - startTime;
    		// The object returns to startPosition at every cycle boundary. A looping run restarts
    		// with the same signs.
    		if (dtime>= actionTime) {
    			if (loop) {
    				startTime = Time.time;	
    			} else {
    				isON = false;
    				if (messageOnFinish!=null && messageOnFinish.Length>0) SendMessage(messageOnFinish);
    			}
    			transform.localPosition = startPosition;
    		} else {
    			Vector3 vec = getVector(dtime);
    			transform.localPosition = startPosition + vec;
    		}
		}
    }//Update_This
    

	Vector3 getVector (float dtime) {
		
		// With oscillNum 3 and actionTime 1, the sine crosses zero every 1/6 s.
		float dx = Mathf.Sin(oscillNum*2*Mathf.PI*dtime/actionTime);
		float dy = Mathf.Sin(oscillNum*2*Mathf.PI*dtime/actionTime);
		
		// The factor (actionTime-dtime)/actionTime falls from 1 to 0. Halfway through, the peak
		// offset is maxDX/2.
		float x = dirSignX * dx * maxDX*(actionTime-dtime)/actionTime;
		float y = dirSignY * dy * maxDY*(actionTime-dtime)/actionTime;
		
		// A looping run drops the fade and keeps the full amplitude.
		if (loop) {
			x = dirSignX * maxDX*dx;
			y = dirSignY * maxDY*dy;
		}
		
		// Negative swings are folded over, so the object only moves toward the side given by the
		// signs.
		if (half) {
			x = Mathf.Abs(x)*dirSignX;
			y = Mathf.Abs(y)*dirSignY;
		} 
		return new Vector3(x,y,0);
    }//getVector
	//------------------------------------------------------------
	
	void activate () {
		// Activation while a run is already going is ignored.
		if (!isON) {
			isON = true;
			if (dir==0) {
    			// Rounding a value between 0 and 1 gives 0 or 1, so each sign becomes 1 or -1.
    			dirSignX = 1 - 2*Mathf.Round(UnityEngine.Random.Range(0f, 1f));
    			dirSignY = 1 - 2*Mathf.Round(UnityEngine.Random.Range(0f, 1f));
    		} else {
    			// A non-zero dir is used directly as the multiplier, so its size also scales the
    			// amplitude.
    			dirSignX = dirSignY = dir;
    		}
    		startTime = Time.time;
    		startPosition = transform.localPosition;
		}
    }//activate
    //------------------------------------------------------------
    
    override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			activate();
		}
    }//CatchMessage
	
	override protected void onTapAction () {
		activate();
	}//onTapAction
	
	//------------------------------------------------------------
}
