/*
 * Implements the banner and interstitial hooks on top of the Google Mobile Ads banner view and
 * interstitial objects, both created in init, which must run before any other call. showBanner
 * marks the banner as wanted and loads it, and the loaded handler shows it only if it is still
 * wanted. A failed load clears that mark and stamps lastRequestTime, so the base Update later
 * calls refreshAd, which loads again. An interstitial ends on close, on leaving the app, or at
 * once when none is loaded; each path sends a message, runs the collected callbacks once and
 * requests the next interstitial.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;

public class BannerAdmob : BANNER {
	/// <summary>
	/// Only TOP gives a top position; every other alignment places the banner at the bottom.
	/// </summary>
	AlignType align;

	private string interstitial_id, banner_id;

	BannerView bannerView = null;
	InterstitialAd bannerInterstitial = null;

	/// <summary>
	/// Means the banner is wanted, not that it is on screen; it is set before the load finishes and
	/// cleared by hideBanner or a failed load.
	/// </summary>
	bool visible = false;

	/// <summary>
	/// Collects callbacks across showInterstitial calls until ShowInterstitialFinished runs and
	/// clears them.
	/// </summary>
	UnityEvent onInterstitialComplete = null;

	public override string Name         { get { return "BannerAdmobAndroid"; } }

    /// <summary>
    /// Empty body, so debug messages are dropped while warnings are still logged.
    /// </summary>
    void OutDebug(object obj) {
	}

	void OutDebugWarning(object obj) {
		Debug.LogWarning (obj);
	}

	/// <summary>
	/// Height steps with screen height in density units. For example, a density of 2 and a height
	/// of 1280 pixels give 1280 &lt;= 1440, so the banner is 100 pixels high.
	/// </summary>
	static float getBannerH() {
        float density = GetDensity();
		if (Screen.height <= 400*density) 
			return 32 * density;
		if (Screen.height <= 720*density) 
			return 50 * density;
		return 90*density;
    }

	void calcBannerSize() {
		bannerW = Screen.width;
		bannerH = getBannerH();
	}

	/// <summary>
	/// Handlers are attached once here; showBanner and hideBanner use bannerView without a null
	/// check.
	/// </summary>
	public override void init(string publisher_id, string banner_id, string interstitial_id, AlignType align) {
		this.align = align;
		this.banner_id = banner_id;
		this.interstitial_id = interstitial_id;
		bannerView = new BannerView (banner_id, AdSize.Banner, align == AlignType.TOP ? AdPosition.Top : AdPosition.Bottom);
		bannerView.OnAdLoaded += OnAdLoaded;
		bannerView.OnAdFailedToLoad += OnAdFailedToLoad;
		bannerView.OnAdOpening += OnAdOpening;
		bannerView.OnAdClosed += OnAdClosed;
		bannerInterstitial = new InterstitialAd (interstitial_id);
		bannerInterstitial.OnAdLoaded += HandleOnAdLoaded;
		bannerInterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		bannerInterstitial.OnAdOpening += HandleOnAdOpened;
		bannerInterstitial.OnAdClosed += HandleOnAdClosed;
		bannerInterstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
	}

	/// <summary>
	/// Cancels any pending retry. The early return means a refresh reloads only after a failure has
	/// cleared visible.
	/// </summary>
	public override void showBanner() {
		lastRequestTime = -1.0f;
		if (visible) return;
		visible = true;
		calcBannerSize();
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd (request);
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.showBanner ... LoadAd");
	}

	public override void hideBanner ()
	{
		visible = false;

		bannerView.Hide ();
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.hideBanner - BANNER OFF");
		return;
	}

	public override void refreshAd() {
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.refreshAd");
		showBanner ();
	}

	public override bool isVisible() {
		return visible;
	}

	/// <summary>
	/// Shows only if the banner is still wanted, so a hide during loading keeps it hidden; it also
	/// resets the retry wait to the minimum.
	/// </summary>
	void OnAdLoaded (object sender, EventArgs args)
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.OnAdLoaded ++ RECEIVED ++");
		if (visible)
			bannerView.Show();
		lastRequestTime = -1.0f;
		ResetRefreshTime ();
	}

	/// <summary>
	/// Stamping the time arms the base Update, which calls refreshAd after the current refreshTime.
	/// </summary>
	void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		OutDebugWarning ("ad-ad-ad-ad-ad BannerAdmobAndroid.OnAdFailedToLoad -- FAILED RECEIVE -- args=" + ((args==null || args.Message==null) ? "NULL" : args.Message));
		visible = false;
		lastRequestTime = Time.time;
		return;
	}

	void OnAdOpening (object sender, EventArgs args)
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.OnAdOpening");
		return;
	}

	void OnAdClosed (object sender, EventArgs args)
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.OnAdClosed");
		return;
	}

	void dismissingScreenEvent ()
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.dismissingScreenEvent");
		return;
	}
	
	void leavingApplicationEvent ()
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.leavingApplicationEvent");
		
		return;
	}
	
	void presentingScreenEvent ()
	{
		OutDebug ("ad-ad-ad-ad-ad BannerAdmobAndroid.presentingScreenEvent");
		
		return;
	}

	public override bool hasInterstitial() {
		return bannerInterstitial != null && bannerInterstitial.IsLoaded();
	}

	public override void requestInterstitial() {
		OutDebug ("adi-adi-adi-adi-adi requestInterstitial: exist="+(bannerInterstitial!=null));
		if (bannerInterstitial != null) {
			AdRequest request = new AdRequest.Builder().Build();
			bannerInterstitial.LoadAd(request);
		}
	}

	/// <summary>
	/// When nothing is loaded, the finish path runs at once, so the callback fires before this
	/// returns.
	/// </summary>
	public override void showInterstitial(UnityAction onComplete) {
		OutDebug ("adi-adi-adi-adi-adi showInterstitial: exist="+(bannerInterstitial!=null)+" loaded="+(bannerInterstitial!=null && bannerInterstitial.IsLoaded()));
		if (onInterstitialComplete == null)
			onInterstitialComplete = new UnityEvent ();
		if (onComplete != null)
			onInterstitialComplete.AddListener (onComplete);

		if (bannerInterstitial != null && bannerInterstitial.IsLoaded ())
			bannerInterstitial.Show ();
		else
			ShowInterstitialFinished ();
	}

	/// <summary>
	/// Stamping the time here holds back the base Update's next interstitial request for 15
	/// seconds.
	/// </summary>
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		OutDebug ("adi-adi-adi-adi-adi HandleAdLoaded event received");
		lastInterstitialRequestTime = Time.time;
		ResetRefreshTime ();
	}
	
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		OutDebugWarning ("adi-adi-adi-adi-adi !!!!!!! HandleFailedToReceiveAd event received with message: "
		                 + args.Message);
		lastInterstitialRequestTime = Time.time;
	}
	
	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		OutDebug ("adi-adi-adi-adi-adi HandleAdOpened event received");

	}

	/// <summary>
	/// Closing and leaving the app both end the interstitial through the same path.
	/// </summary>
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		OutDebug ("adi-adi-adi-adi-adi HandleAdClosed event received");
		ShowInterstitialFinished ();
	}

	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		OutDebug ("adi-adi-adi-adi-adi HandleAdLeavingApplication event received");
		ShowInterstitialFinished ();
	}

	/// <summary>
	/// Callbacks are removed after they run, so each runs once; the next interstitial is then
	/// preloaded.
	/// </summary>
	void ShowInterstitialFinished() {
		SendMessage (MESSAGE_INTERSTITIAL_FINISHED);
		if (onInterstitialComplete != null) {
			onInterstitialComplete.Invoke();
			onInterstitialComplete.RemoveAllListeners ();
		}
		requestInterstitial ();
	}


    /// <summary>
    /// The ratio of screen dpi to a fixed value, used to scale banner heights.
    /// </summary>
    static float GetDensity() {
		return Screen.dpi/164.83f;
	}
}
