/*
 * Fetches an XML list of house ads, picks the one due soonest for this app, downloads its picture
 * and shows it as a rewarded video through BannerMyShowController. init loads the saved per-ad
 * show states and starts the download; the parsed list then flows through Prepare and GetNextAds
 * into the picture download in IEPrepare. After each showing, OnPlayComplete records and saves the
 * state, reports to the caller and prepares the next ad. recordAds, adsNext, adsTexture and
 * adsStates are shared by these steps, and hasRewardedVideo stays false until both a chosen ad and
 * a loaded picture exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;


public class BannerMy : BANNER {

	private const string xml_url = "https://www.ads-host.example/data-apps/apps-ads.xml";
	private const string states_path = "ads_states";

	RecordAds recordAds;
	RecordAdsData adsNext;
	Texture adsTexture;
	bool isShowing;

	/// <summary>
	/// Handle of the running picture download, or null when none runs; Prepare only starts a
	/// download when it is null, and requestRewardedVideo also checks it.
	/// </summary>
	IEnumerator iePrepare=null;

	/// <summary>
	/// One state per ads_id, loaded from and saved to encrypted storage under states_path; null
	/// until loaded or until the first AddState.
	/// </summary>
	List<RecordAdsState> adsStates;

	System.Action<int> onShowComplete;

	static void OutDebug(object obj){
	}

	bool inited=false;

	public override void init(RecordAds ads)
	{
		OutDebug ("--INIT BannerMy--");

		LoadStates ();

		StartCoroutine (IELoadRecordAds ());
	}

	//---------------------------------------------------
	void LoadStates()
	{
		adsStates = (List<RecordAdsState>)RalriNia.XMLStoreClass.LoadFromEncrypted (typeof(List<RecordAdsState>), states_path);
		OutDebug ("ADS STATES:");

		if (adsStates != null) {
			foreach (var state in adsStates) {
				Debug.Log (state.ToString ());
			}
		} else {
			OutDebug ("NONE");
		}
	}

	void SaveStates()
	{
		OutDebug ("Save States: UtcNow=" + DateTime.UtcNow.ToString ());
		foreach (var state in adsStates) {
			Debug.Log (state.ToString ());
		}

		RalriNia.XMLStoreClass.SaveToEncrypted (adsStates, states_path);
	}

	/// <summary>
	/// Merges by ads_id instead of adding a duplicate: a stored clicked flag stays true once set,
	/// and the date is always replaced by the newer one.
	/// </summary>
	void AddState(RecordAdsState state)
	{
		if (state != null) {

			if(adsStates==null)
				adsStates = new List<RecordAdsState>();


			foreach (var s in adsStates) {
				if (s != null && s.ads_id == state.ads_id) {
					if (state.clicked)
						s.clicked = true;
					s.date = state.date;
					return;
				}
			}

			adsStates.Add (state);
		}
	}



	RecordAdsState GetState(int adsIndex)
	{
		if (adsIndex < 0 || adsIndex >= recordAds.ads.Length)
			return null;

		var ads = recordAds.ads [adsIndex];
		if (ads != null)
			return GetState (ads.ads_id);
		return null;
	}

	RecordAdsState GetState(string ads_id)
	{
		if (adsStates != null) {

			foreach (var state in adsStates) {
				if (state != null && state.ads_id == ads_id)
					return state;
			}
		}

		return null;
	}
	//-------------

	IEnumerator IELoadRecordAds()
	{
		WWW www = new WWW (xml_url);

		yield return www;

		if (www.error == null) {

			XmlSerializer serializer = new XmlSerializer (typeof(RecordAds));

		
			Stream stream = new MemoryStream (Encoding.UTF8.GetBytes(www.text));
			// DTDs are ignored and no resolver is set, so parsing reads only the downloaded text
			// and fetches nothing further.
			XmlReader reader = XmlReader.Create (stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });


			RecordAds res = (RecordAds)serializer.Deserialize (reader);

			reader.Close ();
			stream.Close ();

			OnLoadRecordAdsComplete (res);
		} else {
			// A failed download leaves recordAds unchanged, so nothing is prepared and no ad
			// becomes available.
			OnLoadRecordAdsComplete (null);
		}
	}

	void OnLoadRecordAdsComplete(RecordAds res)
	{
		if (res == null) {
			OutDebug ("Nothing loaded");
			return;
		}

		OutDebug ("OnLoadRecordAdsComplete");

		recordAds = res;

		Prepare ();
	}

	void Prepare()
	{
		if (recordAds == null)
			return;

		adsNext = GetNextAds ();
	

		if (adsNext != null) {

			if (iePrepare == null) {

				OutDebug ("Prepare: " + adsNext.pic_url);

				// The texture name holds the picture URL it was loaded from, so a picture already
				// in memory is reused. Clearing the texture first keeps hasRewardedVideo false
				// while the new one downloads.
				if (adsTexture == null || adsTexture.name != adsNext.pic_url) {
					adsTexture = null;

					iePrepare = IEPrepare (adsNext);
					StartCoroutine (iePrepare);
				} else {
					OutDebug ("Prepare: texture already loaded");
				}

			}
		}
	}

	/// <summary>
	/// Time an ad may next be shown: its last show date plus one day if it was ever clicked,
	/// otherwise plus its delay_mins. For example, shown at 12:00 with delay_mins 30 and no click
	/// gives 12:30. With a missing state or ad the answer is now, so the ad counts as due.
	/// </summary>
	DateTime GetShowDate(RecordAdsState state, RecordAdsData ads)
	{
		if (state == null || ads == null)
			return DateTime.UtcNow;

		int day_mins = 24 * 60;
		int delta_mins = state.clicked ? day_mins : ads.delay_mins;
		// state.date is written with DateTime.ToFileTime in OnPlayComplete, and that file time is
		// read back here as UTC.
		return DateTime.FromFileTimeUtc (state.date).AddMinutes (delta_mins);
	}

	/// <summary>
	/// Only ads whose app_ids is null or contains this app are considered. The first such ad with
	/// no stored state is returned at once; otherwise the one with the least time left until
	/// GetShowDate wins, which is negative when overdue. Returns null when no ad matches.
	/// </summary>
	RecordAdsData GetNextAds()
	{
		if (recordAds == null)
			return null;

		RecordAdsData res = null;
		double res_delta = double.MaxValue;

		foreach (var ads in recordAds.ads) {


			if (ads.app_ids == null || ads.app_ids.Contains(ACCOUNT.APP_ID)) {

				var state = GetState (ads.ads_id);
				if (state == null) {
					return ads;
				}

				double delta_sec = (GetShowDate(state, ads) - DateTime.UtcNow).TotalSeconds;

				if (res == null || delta_sec < res_delta) {
					res = ads;
					res_delta = delta_sec;
				}

			}
		}

		return res;
	}

	IEnumerator IEPrepare(RecordAdsData ads)
	{
		WWW www = new WWW (ads.pic_url);
		yield return www;

		// Cleared before the error check, so after a failed download a later Prepare can start a
		// new one.
		iePrepare = null;
		if (www.error != null)
			yield break;

		adsTexture = www.texture;
		adsTexture.name = ads.pic_url;
		OutDebug ("Texture loaded: name=" + adsTexture.name+", for ads="+ads.ads_id);
	}

	public override void showRewardedVideo (System.Action<int> onComplete)
	{
		onShowComplete = onComplete;

		// Nothing is shown until Prepare has chosen an ad.
		if (adsNext != null) {
			
			Show (adsNext);
		}
	}

	void Show(RecordAdsData ads)
	{
		isShowing = true;

		BannerMyShowController.Show (ads, adsTexture, OnPlayComplete);
	}

	void FlurryReport(RecordAdsState state, bool clicked)
	{
		var storedState = GetState (state.ads_id);

		// "FirstClick" when no earlier click is stored for this ad, "Click" for later clicks,
		// "Closed" when the user did not click.
		string msg = clicked ? (storedState != null && storedState.clicked ? "Click" : "FirstClick") : "Closed";

		FLURRY.sendEvent ("MyBanner." + state.ads_id, msg);
	}

	void OnPlayComplete (bool clicked)
	{
		
		OutDebug ("OnPlayComplete: bannerClicked=" + clicked.ToString ());

		isShowing = false;

		var state = new RecordAdsState ();
		state.ads_id = adsNext.ads_id;
		state.date = DateTime.UtcNow.ToFileTime ();
		state.clicked = clicked;


		// Must run before AddState: afterwards the stored state would already carry this click,
		// and every click would be reported as a repeat.
		FlurryReport (state, clicked);


		AddState (state);
		SaveStates ();

		if (onShowComplete != null) {
			// The caller receives 1 for a click and 0 for a close.
			onShowComplete (clicked ? 1 : 0);
		}

		// The ad just shown now has a fresh date, so an ad never shown, or one due sooner, is
		// chosen next.
		Prepare ();
	}

	public override bool hasRewardedVideo ()
	{
		if (isShowing)
			return false;

		if (adsNext == null || adsTexture == null)
			return false;

		// An ad never shown is due at once; otherwise it becomes due when GetShowDate has passed.
		var state = GetState (adsNext.ads_id);
		if (state == null)
			return true;

		double delta_sec = (GetShowDate(state, adsNext) - DateTime.UtcNow).TotalSeconds;

		if (delta_sec <= 0)
			return true;
		else
			return false;
	}

	public override void requestRewardedVideo ()
	{
		// Starts preparing only when there is no picture and no download in progress, so repeated
		// requests do not start parallel downloads.
		if (adsTexture == null && iePrepare==null) {
			Prepare
			();
		}

		base.requestRewardedVideo ();

	}

}
