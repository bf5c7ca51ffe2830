/*
 * Turns the object by angleStep on each tap with an iTween rotation, and ignores taps until the
 * previous turn's delay has passed. thisRotation tracks the angle wrapped to 0..360 and
 * lastRotation holds the value before the last turn. Once a turn ends with the tracked angle equal
 * to startRotation, Update_This reports it one time, by sending onZeroMessage and, if blockOnZero
 * is set, by disabling the collider.
 */
using UnityEngine;
using System;

public class ObjectRotorTap : TouchObject { // вращает стрелки при тапе
	public float 	angleStep=90.0f;
	public float 	delayTap=1.0f;
	public bool		randomStartRotation=true;
	public string	onZeroMessage;
	public bool 	linear=false;
	public bool		blockOnZero=false;
	private float 	startTime=-1.0f;
	private float	startRotation;
	private float 	thisRotation;
	private float	lastRotation;

	void Start() {
		if(randomStartRotation) {
			// With int arguments Random.Range returns 1 or 2, so the start angle is 90 or 180
			// degrees and never already at zero.
			float rotationAngle=thisRotation=UnityEngine.Random.Range(1,3)*90.0f;
			transform.Rotate(Vector3.forward,rotationAngle);
		}
	}

	public bool isRotated() {
		bool ret=true;
		// This is false only after the tap delay has elapsed and the tracked angle equals
		// startRotation, so a turn still in motion counts as rotated.
		if(Time.time>startTime+delayTap && (startRotation-thisRotation)==0.0f) {
			ret=false;
		}
		return ret;
	}

	private void activate() {
		if(startTime<0 || Time.time>startTime+delayTap) {
			startTime=Time.time;
			string loopTypeString="none";
			string easetypeString="easeInOutSine";
			if(linear) {
				easetypeString="linear";
			}
			print(thisRotation+" vs "+startRotation);
			lastRotation=thisRotation;
			thisRotation+=angleStep;
			// Wraps into 0..360, for example 270 + 90 = 360 becomes 360 - 1*360 = 0.
			thisRotation-=Mathf.Floor(thisRotation/360.0f)*360.0f;
			// RotateBy takes its amount in whole turns, so 90 / 360 = 0.25 turn; the 0.9 factor
			// lets the tween end before the next tap is accepted.
			iTween.RotateBy(gameObject,ObjBase.Hash("amount",new Vector3(0.0f,0.0f,angleStep/360.0f),"time",delayTap*0.9f,"looptype",loopTypeString,"easetype",easetypeString));
		}
	}

	protected override void onTapAction() {
		activate();
	}
	protected override void Update_This () {
		// The check against lastRotation, which is then made equal, sends the report once per
		// arrival and not every frame.
		if(!isRotated() && lastRotation!=thisRotation) {
			print("thisRotation="+thisRotation+", startRotation="+startRotation);
			lastRotation=thisRotation;
			if(onZeroMessage!=null && onZeroMessage.Length>0) {
				SendMessage(onZeroMessage);
			}
			if(blockOnZero) {
				Collider col=GetComponent<Collider>();
				if(col!=null) {
					col.enabled=false;
				}
			}
		}
	}

}
