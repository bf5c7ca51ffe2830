/*
 * Sends messageToThrow to this GameObject again and again, at random intervals, while the
 * generator is switched on. activate toggles it on or off and can be reached from Awake
 * (startOnAwake), a tap or the messageToStart message. Update_This fires the message each time the
 * current random delay has passed, then picks a new delay.
 */
using UnityEngine;
using System;

public class ObjectMessageGenerator : TouchObject {
	
    public string 		messageToStart;				//send to object by SendMessage
	public bool 		startOnAwake	= false;	//start immediately
	
	public string 		messageToThrow;				//messaage to emit with SendMessage
	public float 		minDelay		= 1;		//min delay between messages
	public float 		maxDelay		= 2;		//max delay between messages
	
	private float 		lastTime		= -1;
	
	private bool 		isPlaying 		= false;
	private float 		randomDelta;
	
	//-----------------------------------------------------------------
	
	void Awake () {
		if (startOnAwake) activate();
	}//Awake
	
	void activate () {
		// Each call flips the state, so a second tap or message stops the generator.
		isPlaying = !isPlaying;
		if (isPlaying) {
			// Only the very first start waits between 0 and minDelay. lastTime stays at 0 or above
			// after that, so any later restart waits between minDelay and maxDelay.
			if (lastTime<0) {
				randomDelta = UnityEngine.Random.Range(0, minDelay);
			} else {
				randomDelta = UnityEngine.Random.Range(minDelay, maxDelay);
			}
			lastTime = Time.time;
		}
	}//activate
	
	//-----------------------------------------------------------------
	
	override protected void Update_This () {
		// Delays are measured from the last emission or activation, not from a fixed schedule.
		if (isPlaying && Time.time-lastTime>=randomDelta) {
			SendMessage(messageToThrow);
			randomDelta = UnityEngine.Random.Range(minDelay, maxDelay);
			lastTime = Time.time;
		}
	}//Update_This
	//-----------------------------------------------------------------
	
	override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			activate();
		}
	}//CatchMessage
	
	//-----------------------------------------------------------------
	
	override protected void onTapAction () {
		activate();
	}//onTapAction
	
}//ObjectMessageGenerator
