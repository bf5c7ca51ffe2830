/*
 * Emits smoke puffs. While not frozen or paused, Update spawns one every generateTime seconds from
 * the sampleName resource. Each puff is placed under the scene root at this position, with an
 * ObjectSmokeSample copied from these fields. stateSwitchMessage toggles the pause, and
 * playOnStart false begins paused.
 */
using UnityEngine;
using System;

public class ObjectSmoke : ObjBase {
	public string sampleName="none";
	public float sampleAlfaFrom=1.0f;
	public float sampleScaleFrom=0.1f;
	public float sampleScale=1.0f;
	public float generateTime=1.0f;
	public float windDirection;
	public float windForce;
	public bool useGravitation=false;
	public bool playOnStart=true;
	public string stateSwitchMessage;
	public float cloudLifeTime=10.0f;

	private float lastTime;
	private bool pause;

	void Start() {
		if(!playOnStart) {
			pause=true;
		}
	}

	private void startClouds() {
		lastTime=Time.time;
		// Each of the ten puffs gets its index as the time passed to setTime.
		for(int i=0; i<10; i++) {
			generateCloud(i);
		}
	}

	private GameObject generateCloud(float time) {
		GameObject obj=Instantiate(Resources.Load(sampleName),transform.position,transform.rotation) as GameObject;
		// Puffs sit under the root rather than under the emitter, so they do not follow its
		// transform.
		obj.transform.parent=transform.root;
		obj.AddComponent<ObjectSmokeSample>();
		ObjectSmokeSample smk=obj.GetComponent<ObjectSmokeSample>();
		smk.sampleName=sampleName;
		smk.windForce=windForce;
		smk.windDirection=windDirection;
		// Each puff gets 90 to 100 percent of sampleScale.
		smk.sampleScale=sampleScale*UnityEngine.Random.Range(0.9f,1f);
		smk.sampleScaleFrom=sampleScaleFrom;
		smk.sampleAlfaFrom=sampleAlfaFrom;
		smk.useGravitation=useGravitation;
		smk.lifeTime=cloudLifeTime;
		smk.setTime(time);
		return obj;
	}

	void Update() {
		if(!frozen && !pause) {
			// lastTime starts at 0, so the first puff appears once Time.time reaches generateTime.
			if(Time.time-lastTime>=generateTime) {
				lastTime=Time.time;
				generateCloud(0.0f);
			}
		}
	}

	#region implemented abstract members of ObjBase

	protected override void CatchMessage(string message) {
		// Each matching message flips between paused and running.
		if(message==stateSwitchMessage) {
			pause=!pause;
		}
	}

	#endregion
}
