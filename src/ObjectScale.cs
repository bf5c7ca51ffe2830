/*
 * Pulses the object's scale after a tap, startMessage or Start: over scaleTime it swells toward
 * scaleTo and back, number times. It then restores the saved scale, re-enables tap messages and
 * sends onFinishMessage, or when loop is set it restarts the timer and keeps pulsing.
 */
using UnityEngine;

public class ObjectScale : TouchObject {
	public float 	scaleTo=1.5f;
	public float	scaleTime=1.0f;
	public int		number=1;
	public string	startMessage;
	public string	onFinishMessage;
	public bool		startOnAwake;
	public bool		loop;
	private Vector3 startScale=Vector3.zero;
	private float	startTime=-1.0f;
	private bool	onScale;

	void Start() {
		if(startOnAwake) {
			activateOnTap();
		}
	}
	protected override void Update_This () {
		if(onScale) {
			// Tap messages stay off while a pulse runs.
			onTapMessageOn=false;
			float dTime=Time.time-startTime;

			if(dTime<scaleTime) {
				float ca=Mathf.Cos(2*Mathf.PI*dTime*number/scaleTime);
				// The factor is 1 + 0.5*(1 - cos)*(scaleTo - 1): it is 1 at dTime 0 and reaches
				// scaleTo (1.5) when cos is -1, half way through each cycle.
				transform.localScale=startScale*(1.0f+0.5f*(1.0f-ca)*(scaleTo-1));
			}
			else {
				if(!loop) {
					transform.localScale=startScale;
					onScale=false;
					onTapMessageOn=true;
					if(onFinishMessage!=null && onFinishMessage.Length>0) {
						SendMessage(onFinishMessage);
					}
				}
				else {
					startTime=Time.time;
				}
			}
		}
	}

	protected override void onTapAction () {
		// The base scale is captured only while idle, so a tap mid-pulse cannot take an enlarged
		// scale as the new base.
		if(!onScale) {
			startScale=transform.localScale;
			startTime=Time.time;
			onScale=true;
		}
	}

	protected override void CatchMessage (string message) {
        if(message!=null && message.Length>0) {
			if(message==startMessage) {
				activateOnTap();
			}
		}
	}


}
