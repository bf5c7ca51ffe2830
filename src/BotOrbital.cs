/*
 * Satellite that fires beams from its guns in turn and floats a "+n" label with how much the
 * account collected since the previous shot. CheckSatellite builds the visual and one beam per gun
 * from the account's orbital record. Update fires when shotTime is due, and each shot runs Shot,
 * onShotUp and onCompleteShot through iTween fade callbacks. shotTime is -1 while a beam fades in,
 * so shots never overlap.
 */
using UnityEngine;

using System;
using RalriNia;

public class BotOrbital : ObjBase
{
	public AudioClip[] shotSounds;

	RecordOrbital recordOrbital;

	GameObject[] guns;
	GameObject[] beams;

	float shotDT=1;


	float shotTime=-1f;

	long lastCount=0;

	void Start() {

		lastCount = ACCOUNT.GetTotalCollected ();

		CheckSatellite ();
	}

	void CheckSatellite()
	{
		RecordOrbital r = ORBITALS.GetRecordOrbital (ACCOUNT.GetOrbitalId ());

		// Without a record for the account's orbital the satellite deletes itself; the visual and
		// beams are rebuilt only when the record id changes.
		if (r == null) {
			Delete();
		}
		else
		if (recordOrbital == null || recordOrbital.id != r.id) {

			recordOrbital = r;

			SetSatellite (recordOrbital.visual);

			guns = findWithNameDeepSet ("gun");
			beams = new GameObject[guns.Length];
			shotBeamN = 0;

			for (int i = 0; i < beams.Length; i++) {
				beams [i] = Instantiate (Resources.Load ("BEAM"), guns [i].transform.position, transform.rotation) as GameObject;
				beams [i].transform.parent = guns [i].transform;

				// Beams start fully transparent.
				iTween.FadeTo (beams[i], 0f, 0f);
			}

			// Guns fire round-robin, with shotDT counted from the end of each 0.2 s fade-in: with
			// four guns a shot starts about every 0.45 s. With no guns shotDT is infinite and Shot
			// never runs.
			shotDT = 1f / beams.Length;
			shotTime = Time.time + shotDT;
		}
	
	}

	void SetSatellite(string skin)
	{
		var objDelete = transform.GetChild (0).gameObject;
		var obj = Instantiate (Resources.Load (skin), objDelete.transform.position, objDelete.transform.rotation) as GameObject;
		obj.transform.parent = transform;

		obj.transform.localScale = Vector3.one;

		Delete (objDelete);
	}

	int shotBeamN=0;

	
	void Shot(){
		shotTime = -1f;

		GameObject beam = beams[shotBeamN];
		beam.transform.rotation = transform.rotation;
		// Integer Random.Range, so the tilt is from -40 to 39 degrees.
		beam.transform.Rotate (Vector3.forward, UnityEngine.Random.Range (-40, 40));
		iTween.FadeTo (beam, iTween.Hash ("alpha", 1, "easetype", "linear", "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "onShotUp", "oncompleteparams", beam));

		
		if(shotSounds!=null && shotSounds.Length > 0){
			playAudio(shotSounds[UnityEngine.Random.Range(0, shotSounds.Length)]);
		}
	
		shotBeamN++;
		if (shotBeamN >= beams.Length) {
			shotBeamN =0;
		}
	}

	void onShotUp(GameObject beam){

		iTween.FadeTo (beam, iTween.Hash ("alpha", 0, "easetype", "linear", "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "onCompleteShot"));

		long count = ACCOUNT.GetTotalCollected ();
		// For example, 1200 collected at the previous shot and 1250 now shows "+50".
		long delta = count - lastCount;
		lastCount = count;


		// The label sits 90% of the way from the beam to whatever the beam's right axis hits.
		Vector3 pos = getCrossPos (beam.transform.position, beam.transform.right);
		outFlyCounter (pos, (int)delta);

		shotTime = Time.time + shotDT;
	}

	Vector3 getCrossPos(Vector3 src, Vector3 dir)
	{
		RaycastHit hit;
		Physics.Raycast (src, dir, out hit);

		Vector3 result = hit.point - src;

		return (src + result * 0.9f);
	}

	void outFlyCounter(Vector3 pos, int n){
		
		GameObject outObj = Instantiate (Resources.Load ("TEXT-OUT-FLY"), pos, Camera.main.transform.rotation) as GameObject;
		outObj.transform.parent = ObjBase.Root.transform;
		
		ObjectText textOut = outObj.GetComponent<ObjectText>();
		textOut.setTextAll("+"+n.ToString());
		
		Debug.LogError ("BotOrbital.cs:=> "+n);
		
		textOut.redraw ();
	}

	void onCompleteShot(){
		ACCOUNT.CheckOfflineOrbitalCollected ();
		ACCOUNT.Save (10f);

		ObjBase.SendMessageDown ("MESSAGE_ACCOUNT_CHANGED");
	}
	// Update is called once per frame
	void Update () {

	
		// No shots while GetOrbitalLastRepairDT is zero or less.
		if (ACCOUNT.GetOrbitalLastRepairDT() <= 0L){
			return;

		}

		
		if (shotTime > 0f && Time.time - shotTime >= 0f) {
			Shot ();
		}

		
	}

	protected override void CatchMessage (string message)
	{
				// An orbital change re-runs CheckSatellite, which swaps the visual only if the id
				// differs.
				if (message == "ORBITALS_MESSAGE_CHANGED") {
						CheckSatellite ();
				} 
	}
	

}
