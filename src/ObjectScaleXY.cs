/*
 * Pulses X and Y scale separately toward scaleX and scaleY over scaleTime, number times, after a
 * tap, startMessage or Start. With half set, each cycle is only a half cosine wave, so the object
 * stops at the target scale instead of returning. No message is sent when it finishes.
 */
using UnityEngine;

public class ObjectScaleXY : TouchObject {
	public float 	scaleX=1.5f;
	public float 	scaleY=1.5f;
	public float	scaleTime=1.0f;
	public int		number=1;
	public string	startMessage;
	public bool		startFromAwake;
	public bool		loop;
	public bool		half;
	private Vector3 startScale=Vector3.zero;
	private float	startTime=-1.0f;
	private bool	onScale;

	void Start() {
		if(startFromAwake) {
			activateOnTap();
		}
	}
	protected override void Update_This () {
		if(onScale) {
			onTapMessageOn=false;
			float dTime=Time.time-startTime;

			if(dTime<scaleTime) {
				// k = 2 gives a full cosine cycle back to the start; k = 1 ends at cos(pi) = -1,
				// so with number 1 the scale reaches exactly scaleX and scaleY at scaleTime.
				float k=2;
				if(half) {
					k=1;
				}
				float ca=Mathf.Cos(k*Mathf.PI*dTime*number/scaleTime);
				Vector3 nextScale=startScale;
				// Z keeps its start value because nextScale starts from startScale.
				nextScale.x=startScale.x*(1.0f+0.5f*(1.0f-ca)*(scaleX-1));
				nextScale.y=startScale.y*(1.0f+0.5f*(1.0f-ca)*(scaleY-1));
				transform.localScale=nextScale;
			}
			else {
				if(!loop) {
					// With half set, the final enlarged scale is kept rather than reset.
					if(!half) {
						transform.localScale=startScale;
					}
					onScale=false;
					onTapMessageOn=true;
				}
				else {
					startTime=Time.time;
				}
			}
		}
	}

	protected override void onTapAction () {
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
