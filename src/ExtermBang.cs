/*
 * Plays a layered bomb effect from hidden child prototypes: a quick small flash, a slow widening
 * large burst, a chain of red puffs climbing upward, and two final bursts at the chain's top. The
 * first final burst to reach full size runs Explode, which flings and times explosions for all
 * ITEM, BUILDING and BANK objects. Update ramps the child light up and down and deletes the object
 * once a final burst's fade-out completes. Flash durations are stretched by timeRate at low frame
 * rates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ExtermBang : ObjBase {
	float dtRed = 2.0f;
	float dtLight = 2.0f;
	float timeRate = 1.0f;
	
	GameObject large;
	GameObject small;
	GameObject red;
	
	GameObject largeProto;
	
	GameObject splashLight;
	
	int countRed;
	float startTime;
	
	bool toKill;
	
	bool isExploded;

	void Start () {
		// Example: at 15 FPS the factor is 2, doubling flash durations; at 60 FPS anything under 1
		// is raised to 1.
		timeRate = Mathf.Max(1, 30/TouchObject.GetFPS());
		splashLight = findWithNameDeep("light");
		largeProto = findWithNameDeep("large");
		small = findWithNameDeep("small");
		red = findWithNameDeep("red");
		
		largeProto.SetActive(false);
		small.SetActive(false);
		red.SetActive(false);
		
		startTime = Time.time;
		
		explodeSmall(0.2f*timeRate);
		
		explodeLarge(2*timeRate);
		
		explodeRed(null);
		
		PUBLIC.shakeCamera(Vector3.up*20, 1f);
		
		
	}
	
	private void explodeSmall(float dt) {
		
		small.SetActive(true);
		iTween.ScaleFrom(small, Hash("scale", Vector3.zero, "time", dt*0.25f, "easetype", "linear", "oncompletetarget", this.gameObject));
		// The fade-in takes a quarter of dt and hands the remaining three quarters to
		// onCompleteSmall; at timeRate 1 that is 0.05 s in and 0.15 s out.
		iTween.FadeFrom(small, Hash("alpha", 0, "time", dt*0.25f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteSmall", "oncompleteparams", dt*0.75f));
		iTween.RotateBy(small, Hash("amount", new Vector3(0, 0, 2), "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));

	}
	void onCompleteSmall(float dt) {
		var scale = small.transform.localScale;
		iTween.FadeTo(small, Hash("alpha", 0, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
		iTween.ScaleTo(small, Hash("scale", scale*5f, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
	}
	
	
	private void explodeLarge(float dt) {
		
		large = (GameObject)Instantiate(largeProto, transform.position, transform.rotation);
		large.SetActive(true);
		large.transform.parent = transform;
		iTween.FadeFrom(large, Hash("alpha", 0, "time", dt*0.25f, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteLarge", "oncompleteparams", dt*0.75f));

	}
	void onCompleteLarge(float dt) {
		var scale = large.transform.localScale;
		iTween.FadeTo(large, Hash("alpha", 0, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
		// Only x widens: a scale of (1,1,1) ends at (6,1,1).
		iTween.ScaleTo(large, Hash("scale", scale+scale.x*5*Vector3.right, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
	}
	
	
	private void explodeRed(GameObject explPrev) {
		// At timeRate 1 each puff grows in over 0.02 s.
		var dt = dtRed*0.01f*timeRate;
		// countRed runs from 0 to 25, so 26 puffs are made before the next call places the two top
		// bursts at the last puff.
		if(countRed <= 25) {
			if(explPrev == null) {
				explPrev = red;
				// The first call triples the red prototype itself; each puff is then 0.9 of the
				// previous, so 2.7, 2.43 and so on times the original scale.
				explPrev.transform.localScale = explPrev.transform.localScale*3;
			}
			var expl = (GameObject)Instantiate(red, this.transform.position, this.transform.rotation);
			expl.SetActive(true);
			expl.transform.parent = this.transform;
			// The light moves with the chain, 8 units above the previous puff, and the new puff is
			// placed there.
			splashLight.transform.position = explPrev.transform.position + Vector3.up*8;
			expl.transform.position = splashLight.transform.position;
			expl.transform.localScale = explPrev.transform.localScale*0.9f;
			expl.transform.Rotate(expl.transform.forward, UnityEngine.Random.Range(-90f, 90f));
			Debug.Log("1 " + expl);
			iTween.ScaleFrom(expl, Hash("scale", Vector3.zero, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
			iTween.FadeFrom(expl, Hash("alpha", 0, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteRed", "oncompleteparams", expl));
			
			countRed ++;
		} else {
			
			explodeTop(explPrev.transform.position, 0.5f);
			explodeTop(explPrev.transform.position, 0.3f);
		}
	}
	void onCompleteRed(GameObject expl) {
		var dt = dtRed;
		var scale = expl.transform.localScale;
		Debug.Log("2 " + expl);
		iTween.FadeTo(expl, Hash("alpha", 0, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
		iTween.ScaleTo(expl, Hash("scale", scale*1.1f, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
		// Continuing from this callback means each puff starts only after the previous one has
		// fully appeared.
		explodeRed(expl);
	}
	
	private void explodeTop(Vector3 pos, float scale) {
		var dt = 0.1f;
		var expl = (GameObject)Instantiate(largeProto, transform.position, transform.rotation);
		expl.transform.parent = transform;
		expl.SetActive(true);
		expl.transform.localScale = largeProto.transform.localScale*scale;
		expl.transform.position = pos;
		iTween.FadeFrom(expl, Hash("alpha", 0, "time", dt*0.8f, "easetype", "linear", "oncompletetarget", this.gameObject));
		iTween.ScaleFrom(expl, Hash("scale", Vector3.zero, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteTop", "oncompleteparams", expl));

	}
	void onCompleteTop(GameObject expl) {
		var dt = 2f;
		var scale = expl.transform.localScale;
		iTween.FadeTo(expl, Hash("alpha", 0, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject));
		// Example: a burst scale of (0.5,0.5,0.5) ends at (20,5,5), ten times larger plus thirty
		// times its x added along x.
		iTween.ScaleTo(expl, Hash("scale", scale*10 + scale.x*30*Vector3.right, "time", dt, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onFinish"));
		// isExploded keeps the blast to one run although both top bursts reach this callback.
		if(!isExploded) {
			Explode();
		}
		Debug.Log("~~~~~~ " + scale);
	}
	
	
	private void setLight(float intens) {
		splashLight.GetComponent<Light>().intensity = intens;
	}
	
	void onFinish() {
		toKill = true;
	}
	
	private void Explode() {
		isExploded = true;
		PUBLIC.shakeCamera(Vector3.up*50, 0.5f, true);
		var items = GameObject.FindGameObjectsWithTag("ITEM");
		var buildings = GameObject.FindGameObjectsWithTag("BUILDING");
		var banks = GameObject.FindGameObjectsWithTag("BANK");
		var objects = new GameObject[items.Length + buildings.Length + banks.Length];
		for(int i = 0; i < items.Length; i++) {
			objects[i] = items[i];
		}
		for(int i = 0; i < buildings.Length; i++) {
			objects[items.Length + i] = buildings[i];
		}
		for(int i = 0; i < banks.Length; i++) {
			objects[items.Length + buildings.Length + i] = banks[i];
		}
		if(objects != null) {
			for(int i = 0; i < objects.Length; i++) {
				var diff = objects[i].transform.position - transform.position;
				var building = objects[i].GetComponent<ObjectBuilding>();
				var timeOut = UnityEngine.Random.Range(1, 1.5f);
				// All three tag groups must carry ObjectBuilding; e.g. a unit direction (1,0,0)
				// with timeOut 1.2 gives a push of (1,2,0)×300000.
				building.AddForce((diff.normalized + Vector3.up*2)*1000*1000*timeOut/4);
				building.TimeExplode(timeOut/2, timeOut);
			}
		}
	}
	
	void Update () {
		var currTime = Time.time - startTime;
		float light = -1;
		if(currTime < dtLight/2) {
			// The light rises linearly to 1 at one second and falls back to 0 at two, e.g. 0.5 at
			// both 0.5 s and 1.5 s; afterwards light stays −1 and the intensity is left as last
			// set.
			light = 2*currTime/dtLight;
		} 
		if(currTime >= dtLight/2 && currTime < dtLight) {
			light = Mathf.Max(0, 2*(dtLight - currTime)/dtLight);
		}
		if(light >= 0) { 
			setLight(light);
		}
		
		if(toKill) {
			delete();
		}
	}
}
