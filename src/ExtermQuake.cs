/*
 * Lightning-and-earthquake effect: three bolt children fade in and then blink by toggling alpha
 * between 0 and 1 through their completion callbacks. Bolt 1's first completion runs Quake, which
 * shakes the camera and pushes and delays explosions on every ITEM object; its last toggle calls
 * onFinish, after which Update deletes the object once its audio has stopped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ExtermQuake : ObjBase{
	GameObject bolt1;
	GameObject bolt2;
	GameObject bolt3;
	
	int n1;
	int n2;
	int n3;
	
	bool toKill;
	
	void Start () {
		playAudio();
		bolt1 =	findWithNameDeep("bolt-1");
		bolt2 = findWithNameDeep("bolt-2");
		bolt3 = findWithNameDeep("bolt-3");
		
		iTween.FadeFrom(bolt1, Hash("alpha", 0, "time", 0.2f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onComplete1", "oncompleteparams", 1));
		iTween.FadeFrom(bolt2, Hash("alpha", 0, "time", 0.15f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onComplete2", "oncompleteparams", 1));
		iTween.FadeFrom(bolt3, Hash("alpha", 0, "time", 0.2f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onComplete3", "oncompleteparams", 1));
	}
	
	void onComplete1(float a) {
		n1 ++;
		// Trace for bolt 1: after fading in with a=1 it fades to 0, 1, 0, 1, 0 on n1 = 1 to 5, and
		// the fifth tween hands off to onFinish, so the bolt ends hidden.
		a = a == 1 ? 0 : 1;
		string fun = "onComplete1";
		if(n1 >= 5) fun = "onFinish";
		if(n1 == 1) {
			Quake();
		}
		iTween.FadeTo(bolt1, Hash("alpha", a, "time", 0.2f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", fun, "oncompleteparams", a));
	}
	void onComplete2(float a) {
		// Bolts 2 and 3 blink five times too, ending hidden, but never end the effect.
		if(n2 < 5) {
			n2 ++;
			a = a == 1 ? 0 : 1;
			string fun = "onComplete2";
			iTween.FadeTo(bolt2, Hash("alpha", a, "time", 0.15f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", fun, "oncompleteparams", a));
			
		} 
		
	}
	void onComplete3(float a) {
		if(n3 < 5) {
			n3 ++;
			a = a == 1 ? 0 : 1;
			string fun = "onComplete3";
			iTween.FadeTo(bolt3, Hash("alpha", a, "time", 0.15f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", fun, "oncompleteparams", a));
			
		} 
		
	}
	
	
	private void Quake() {
		PUBLIC.shakeCamera(Vector3.up*40 + Vector3.left*UnityEngine.Random.Range(-10f, 10f), 1, false, 5);
		GameObject[] targets = GameObject.FindGameObjectsWithTag("ITEM");
		if(targets != null) {
			for(int i = 0; i < targets.Length; i++) {
				var building = targets[i].GetComponent<ObjectBuilding>();
				var divergence = Vector3.left*UnityEngine.Random.Range(-1f, 1f) + Vector3.forward*UnityEngine.Random.Range(-1f, 1f);
				var timeOut = UnityEngine.Random.Range(1, 10f);
				
				building.AddForce((divergence.normalized + Vector3.up*2)*1000*1000*timeOut/10);
				// Example: timeOut 6 gives a push of (direction + 2 up)×600000 and TimeExplode(2,
				// 6).
				building.TimeExplode(timeOut/3, timeOut);
			}
		}
		
	}
	void onFinish() {
		toKill = true;
	}
	
	
	void Update () {
		if(toKill) {
			if(GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying) {
				delete();
			}
		}
	}
}
