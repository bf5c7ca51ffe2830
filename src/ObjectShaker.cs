/*
 * Swings the object about its Z axis for shakeTime after a tap, messageToStart or Start. Each
 * frame Update_This restores the rotation saved by activate and then applies getAngle's offset, so
 * the swings never accumulate. When time runs out the saved rotation remains, and loop starts a
 * new shake with a fresh direction.
 */
using UnityEngine;

public class ObjectShaker : TouchObject {
	public float angleMax=45.0f;
	public string messageToStart;
	public float shakeTime=1.0f;
	public float shakeNum=1.0f;
	private float dirSign=1.0f;
	public float dir=0.0f; // направление: 1 = от 0 до -, -1 = от 0 до +, 0 = от начального случайно
	public bool startOnAwake;
	public bool loop;
	public bool linear; // от 0 до - и т.д.
	public bool half; // полпути
	bool isON;
	float startTime;
	Quaternion startRotation;

	void Start() {
		if(startOnAwake) {
			activate();
		}
	}
	protected override void Update_This () {
		if(isON) {
			float currentTime=Time.time-startTime;
			// The reset comes before the rotation, which keeps each frame's angle absolute.
			transform.localRotation=startRotation;
			if(currentTime<shakeTime) {
				transform.RotateAround(transform.position,Vector3.back,getAngle(currentTime));
			}
			else {
				isON=false;
				if(loop) {
					activate();
				}
			}
		}
	}

	float getAngle(float dtime) {
		float angle=0.0f;
		float angleTime=shakeTime/shakeNum;
		// realTime is the time within the current swing period: with shakeTime 1 and shakeNum 2
		// the period is 0.5, so dtime 0.7 gives 0.2.
		float realTime=dtime - Mathf.Floor(dtime/angleTime)*angleTime;

		if(linear) {
			// This forms a triangle wave: 0..90 rises, 90..270 falls from 90 to -90, and 270..360
			// climbs back to 0; for example 200 gives -20, which is -20/90 of angleMax.
			float angle360=(360.0f*realTime/(shakeTime/shakeNum));
			angle=angle360;
			if(angle360>90) {
				angle=180-angle360;
			}
			if(angle360>270) {
				angle=angle360-360.0f;
			}
			angle=(angle/90.0f)*angleMax*dirSign;
		}
		else {
			if(!loop) {
				// The amplitude decays linearly from angleMax to zero at shakeTime.
				angle=dirSign * angleMax*(shakeTime-dtime)/shakeTime * Mathf.Sin(shakeNum*2*Mathf.PI*dtime/shakeTime);
			}
			else {
				angle=dirSign * angleMax * Mathf.Sin(realTime*2*Mathf.PI*shakeNum/shakeTime);
			}
			if(half) {
				// half folds every swing onto the dirSign side.
				angle=Mathf.Abs(angle)*dirSign;
			}
		}
		return angle;
	}

	private void activate() {
		if(!isON) {
			isON=true;
			startTime=Time.time;
			startRotation=transform.localRotation;
			if(dir==0) {
				// Rounding a random 0..1 value gives 0 or 1, so dirSign is +1 or -1.
				dirSign=1.0f-2.0f*Mathf.Round(UnityEngine.Random.Range(0.0f,1.0f));
			}
			else {
				dirSign=dir;
			}
		}
	}

	protected override void CatchMessage(string message) {
        // A shake already running is not restarted by the message.
        if(message!=null && message.Length>0 && message==messageToStart && !isON) {
			activateOnTap();
		}
	}

	protected override void onTapAction() {
		activate();
	}
}
