/*
 * Acts as a static front for several ad providers and as the base class whose virtual hooks each
 * provider overrides. Init first downloads an ads record for the current app id in a coroutine; on
 * failure it falls back to the locally stored encrypted copy, saves the chosen record back and
 * only then runs InitAds. InitAds copies matching ids over the defaults, attaches the Unity Ads
 * component and, for non-full accounts, the own-ads component, and may create the banner. The
 * static show and request calls route to the first provider that exists, in a fixed priority
 * order, and stamp times that throttle interstitials and videos. Each provider instance also runs
 * the shared Update, which retries failed banners at a growing interval and keeps an interstitial
 * requested.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class BANNER : ObjBase {

	/// <summary>
	/// Seconds that must pass since the last interstitial or rewarded video before
	/// RequiredInterstitial reports true.
	/// </summary>
	public static float minInterstitialDelay = 180.0f;
	public static float minVideoDelay = 360.0f;
	/// <summary>
	/// Starting at minus half the delay makes the first interstitial due early: with 180, Time.time
	/// - (-90) &gt;= 180 once Time.time reaches 90.
	/// </summary>
	private static float lastInterstitialTime = -minInterstitialDelay / 2.0f;
	/// <summary>
	/// Starts at zero, so with 360 the first rewarded video is reported as required only after 360
	/// seconds of Time.time.
	/// </summary>
	private static float lastVideoTime = 0.0f;

    /// <summary>
    /// Banner provider; CreateAdMob assigns the same component to providerInterstitial, so both
    /// fields can point to one object.
    /// </summary>
    public static BANNER provider = null;
	public static BANNER providerInterstitial = null;

	public static BANNER providerUnityAds = null;

	public static BANNER providerMyAds = null;

	public enum AlignType { BOTTOM, TOP, CENTER, CUSTOM }
	public enum Orientation { PORTRAIT, LANDSCAPE }

	/// <summary>
	/// Default ids; InitAds replaces each one only with a non-null value from a matching record.
	/// </summary>
	private static string id_Android_app_id = "YOUR_ADMOB_ANDROID_APP_ID";
	private static string id_Android_banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
	private static string id_Android_interstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";

	private static string id_iOS_app_id = "YOUR_ADMOB_IOS_APP_ID";
	private static string id_iOS_banner = "YOUR_ADMOB_IOS_BANNER_ID";
	private static string id_iOS_interstitial = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";

    private const string id_Amazon = null;
    private const string id_Amazon_ChartBoost = null;
    private const string id_Amazon_ChartBoostKey = null;

	private static string id_UnityAds_android = "YOUR_UNITYADS_ANDROID_GAME_ID";
	private static string id_UnityAds_iOS = "YOUR_UNITYADS_IOS_GAME_ID";

	protected bool ay = false;
	protected float bannerW;
	protected float bannerH;
	/// <summary>
	/// Compared in Update against Time.realtimeSinceStartup to space interstitial requests at least
	/// 15 seconds apart.
	/// </summary>
	protected float lastInterstitialRequestTime = 0;
	protected float lastVideoRequestTime;

	public bool videoRequested = false;

    /// <summary>
    /// Remembered so that InitAds, which can run much later when the download finishes, still knows
    /// whether to create the banner.
    /// </summary>
    private static bool showBannerOnStart = false;

    /// <summary>
    /// Set once before the download starts and never cleared, so the download coroutine runs at
    /// most once.
    /// </summary>
    private static System.Collections.IEnumerator ieLoadAdsFromUrl = null;

    /// <summary>
    /// Becomes true only at the end of InitAds.
    /// </summary>
    private static bool isReady = false;

    private const string xml_url = "http://www.welvivo.ru/data-apps/";

    /// <summary>
    /// Null until the download finishes; after OnLoadAdsFromUrlComplete it is never null, because
    /// SaveAds builds a record when none loaded.
    /// </summary>
    private static RecordAds recordAds;

    public static string XmlUrl { get { return xml_url; } }

    public virtual string Name			{ get { return "default"; } }

    /// <summary>
    /// The same name serves as the download path under XmlUrl and as the local encrypted file name.
    /// </summary>
    private static string AdsFileName   { get { return ACCOUNT.APP_ID + ".ads"; } }

    public static bool IsReady() {
        return isReady;
    }

    /// <summary>
    /// Without a record this only starts the download, and the providers appear later through
    /// InitAds; with a record, InitAds runs at once on each call.
    /// </summary>
    public static void Init(bool showBanner = true) {
        showBannerOnStart = showBanner;
        if (recordAds == null) {
            LoadAdsFromUrl();
        }
        else
            InitAds();
    }

  
    /// <summary>
    /// A record with null or empty app_ids applies to every app. Records are applied in order, so a
    /// later matching record overrides the non-null fields of an earlier one.
    /// </summary>
    private static void InitAds() {
        if (recordAds != null && recordAds.ads != null) {
            foreach (var ads in recordAds.ads) {
                if (ads.app_ids == null || ads.app_ids.Count < 1 || ads.app_ids.Contains(ACCOUNT.APP_ID)) {
                    if (ads.id_Android_app_id != null) id_Android_app_id = ads.id_Android_app_id;
                    if (ads.id_Android_banner != null) id_Android_banner = ads.id_Android_banner;
                    if (ads.id_Android_interstitial != null) id_Android_interstitial = ads.id_Android_interstitial;
                    if (ads.id_iOS_app_id != null) id_iOS_app_id = ads.id_iOS_app_id;
                    if (ads.id_iOS_banner != null) id_iOS_banner = ads.id_iOS_banner;
                    if (ads.id_iOS_interstitial != null) id_iOS_interstitial = ads.id_iOS_interstitial;
                    if (ads.id_UnityAds_android != null) id_UnityAds_android = ads.id_UnityAds_android;
                    if (ads.id_UnityAds_iOS != null) id_UnityAds_iOS = ads.id_UnityAds_iOS;
                }
            }
        }

        // Providers whose fields are already set are not recreated, so repeated Init calls add no
        // components; a repeated CreateAdMob only shows the existing banner again.
        InitUnityAds();
        if (!ACCOUNT.IsFull()) InitMyAds();

        if (showBannerOnStart && !ACCOUNT.IsFull()) CreateAdMob();

        isReady = true;
	}

    public static void PrintAdsData() {
        Debug.Log("id_Android_app_id = " + id_Android_app_id);
        Debug.Log("id_Android_banner = " + id_Android_banner);
        Debug.Log("id_Android_interstitial = " + id_Android_interstitial);
        Debug.Log("id_iOS_app_id = " + id_iOS_app_id);
        Debug.Log("id_iOS_banner = " + id_iOS_banner);
        Debug.Log("id_iOS_interstitial = " + id_iOS_interstitial);
        Debug.Log("id_UnityAds_android = " + id_UnityAds_android);
        Debug.Log("id_UnityAds_iOS = " + id_UnityAds_iOS);
    }

    /// <summary>
    /// Attaches the own-ads component to Root once and hands it the whole record.
    /// </summary>
    static void InitMyAds() {
		Debug.Log ("BANNER: InitMyAds");
		if (providerMyAds == null) {
			providerMyAds = BANNER.Root.AddComponent<BannerMy>();
			providerMyAds.init( recordAds );
        }
	}

	/// <summary>
	/// Attached at most once, and only when a Unity Ads id for either platform is set.
	/// </summary>
	static void InitUnityAds() {
		Debug.Log ("InitUnityAds");
		if (providerUnityAds == null) {
			if (id_UnityAds_android != null || id_UnityAds_iOS != null) {
					providerUnityAds = BANNER.Root.AddComponent<BannerUnityAds>();
            }
			
		}
	}

	public static string GetProviderName_Interstitial() {
		if (providerInterstitial != null)
			return providerInterstitial.Name;
		return "NULL";
	}

	/// <summary>
	/// Reports the Unity Ads provider ahead of the interstitial provider, the same order
	/// RequestRewardedVideo uses.
	/// </summary>
	public static string GetProviderName_RewardedVideo() {
		if (providerUnityAds != null)
			return providerUnityAds.Name;
		if (providerInterstitial != null)
			return providerInterstitial.Name;
		return "NULL";
	}

	/// <summary>
	/// Returns zero until a banner provider exists.
	/// </summary>
	public static Vector2 getSize() {
		if (provider != null) return provider.bannerSize();
		return Vector2.zero;
	}

	/// <summary>
	/// Setting the flag first lets a download still in progress create the banner when InitAds
	/// finally runs.
	/// </summary>
	public static void Create() {
        showBannerOnStart = true;
        if (recordAds == null)
            Init(true);
        else
            CreateAdMob();
    }


    /// <summary>
    /// One AdMob component is created on the first call and serves both banners and interstitials,
    /// at the bottom of the screen; later calls only show it again.
    /// </summary>
    static void CreateAdMob() {
        if( provider != null ) {
            provider.showBanner();
        }
        else {
			provider = providerInterstitial = BANNER.Root.AddComponent<BannerAdmob>();
			provider.init(id_Android_app_id, id_Android_banner, id_Android_interstitial, AlignType.BOTTOM);
			provider.showBanner();
        }

    }

    public static void HideBanner() {
        if (provider != null) provider.hideBanner();
	}

    public static void ShowBanner() {
        if (provider != null) provider.showBanner();
    }

    /// <summary>
    /// Clearing the flag keeps a later InitAds from creating the banner. provider and
    /// providerInterstitial may be the same object, so hideBanner can run twice on it.
    /// </summary>
    public static void Close() {
        showBannerOnStart = false;
        if (provider != null) provider.hideBanner();
		if (providerInterstitial != null) providerInterstitial.hideBanner();
	}

	/// <summary>
	/// The own-ads provider wins only if it has a video. Otherwise the first existing provider of
	/// Unity Ads and the interstitial provider decides, and its false is final.
	/// </summary>
	public static bool HasRewardedVideo() {
		if (providerMyAds != null && providerMyAds.hasRewardedVideo())
			return true;
		if (providerUnityAds != null)
			return providerUnityAds.hasRewardedVideo ();
		if (providerInterstitial != null)
			return providerInterstitial.hasRewardedVideo ();
		return false;
	}

    /// <summary>
    /// Init runs first so the providers exist once a record is loaded. The own-ads provider is
    /// always asked as well, while Unity Ads takes precedence over the interstitial provider.
    /// </summary>
    public static void RequestRewardedVideo() {
        Init(showBannerOnStart);
        if (providerMyAds != null) {
            providerMyAds.videoRequested = true;
            providerMyAds.requestRewardedVideo();
        }
        if (providerUnityAds != null) {
            providerUnityAds.videoRequested = true;
            providerUnityAds.requestRewardedVideo();
        }
        else if (providerInterstitial != null) {
            providerInterstitial.videoRequested = true;
            providerInterstitial.requestRewardedVideo();
        }
	}

    // returns: Failed = 0, Skipped = 1, Finished = 2
    public static void ShowRewardedVideo(System.Action<int> onComplete) {
        if (providerMyAds != null && providerMyAds.hasRewardedVideo()) {
			providerMyAds.showRewardedVideo(onComplete);
			lastInterstitialTime = lastVideoTime = Time.time;
		}
		else if (providerUnityAds != null) {
			if (providerUnityAds.hasRewardedVideo()) {
				providerUnityAds.showRewardedVideo(onComplete);
				lastInterstitialTime = lastVideoTime = Time.time;
			}
			else if (onComplete != null) onComplete(-1);
		}
		else if (providerInterstitial != null) {
			providerInterstitial.showRewardedVideo(onComplete);
			lastInterstitialTime = lastVideoTime = Time.time;
		}
		else {
			if (onComplete != null) onComplete(-1);
		}
	}

	/// <summary>
	/// For example, with lastVideoTime at 100 and Time.time at 461, the gap of 361 exceeds 360, so
	/// this returns true if a video is available.
	/// </summary>
	public static bool RequiredRewardedVideo() {
		if (Time.time-lastVideoTime > minVideoDelay && HasRewardedVideo())
			return true;
		return false;
	}

	public static bool HasInterstitial() {
		if (providerInterstitial != null) return providerInterstitial.hasInterstitial();
		return false;
	}

	public static void RequestInterstitial() {
        Init(showBannerOnStart);

        if (providerInterstitial != null) providerInterstitial.requestInterstitial(); // it is not used in MyAds
	}

	/// <summary>
	/// When nothing is loaded the callback still runs at once, so callers always continue, and no
	/// time is stamped.
	/// </summary>
	public static void ShowInterstitial(UnityEngine.Events.UnityAction onComplete) {
		if (providerInterstitial != null && providerInterstitial.hasInterstitial()) {
			providerInterstitial.showInterstitial(onComplete);
			lastInterstitialTime = Time.time;
		}
		else {
			if (onComplete != null) onComplete();
		}
	}

	/// <summary>
	/// Uses &gt;= where the video check uses &gt;. For example, after an interstitial at 200, this
	/// becomes true from 380 if one is loaded.
	/// </summary>
	public static bool RequiredInterstitial() {
		return (Time.time-lastInterstitialTime >= minInterstitialDelay && HasInterstitial())? true: false;
	}

	/// <summary>
	/// Asks the banner provider first; the base isVisible returns true.
	/// </summary>
	public static bool IsVisible() {
		if (provider!=null) return provider.isVisible();
		if (providerInterstitial!=null) return providerInterstitial.isVisible();
		return false;
	}

	protected void ResetRefreshTime() {
		refreshTime = minRefreshTime;
	}

	/// <summary>
	/// The wait grows by 5 seconds after each refresh and wraps to the minimum once it passes 45:
	/// 7, 12, 17 and so on up to 42, then 47 resets it to 7.
	/// </summary>
	private void UpdateRefreshTime() {
		refreshTime += 5.0f;
		if (refreshTime > maxRefreshTime) {
			ResetRefreshTime();
		}
	}

	/// <summary>
	/// Negative means no refresh is pending; a provider sets it to Time.time after a failed load to
	/// schedule a retry.
	/// </summary>
	protected float lastRequestTime = -1.0f;
	private float refreshTime = minRefreshTime;
	private const float minRefreshTime = 7.0f;
	private const float maxRefreshTime = 45.0f;
	public const string MESSAGE_INTERSTITIAL_FINISHED = "MESSAGE_INTERSTITIAL_FINISHED";

	/// <summary>
	/// Runs on each provider component. When the banner is visible and no interstitial is loaded, a
	/// new request is made at most every 15 seconds of real time.
	/// </summary>
	void Update () {
		if (lastRequestTime >= 0.0f && Time.time - lastRequestTime > refreshTime) {
			lastRequestTime = Time.time;
			refreshAd ();
			UpdateRefreshTime();
		}
		if (IsVisible() && Time.realtimeSinceStartup - lastInterstitialRequestTime > 15.0f && !hasInterstitial ()) {
			requestInterstitial ();
			lastInterstitialRequestTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Empty hooks; each provider overrides the overload and the calls it supports.
	/// </summary>
	public virtual void init(string publisher_id, string banner_id, string interstitial_id, AlignType align) 	{}

	public virtual void init(string app_id, string app_key) 	{}

	public virtual void init(string app_id) 					{}

    public virtual void init(RecordAds ads)                     {}


    public virtual void showBanner() 							{}

	public virtual void hideBanner()							{}

	public virtual void requestInterstitial() 					{}

	public virtual void showInterstitial(UnityEngine.Events.UnityAction onComplete) {}

	public virtual bool hasInterstitial() {return false;}

	/// <summary>
	/// The base version only records the request.
	/// </summary>
	public virtual void requestRewardedVideo() {
		videoRequested = true;
	}

    public virtual void showRewardedVideo(System.Action<int> onComplete) {} // returns: Failed = 0, Skipped = 1, Finished = 2

	public virtual bool hasRewardedVideo() { return false; }

	/// <summary>
	/// Defaults to visible, so IsVisible reports true for a provider without its own override.
	/// </summary>
	public virtual bool isVisible() { return true; }

	public Vector2 bannerSize() {
		return new Vector2(bannerW, bannerH);
	}

	public virtual void refreshAd() {}


    /// <summary>
    /// When no record was loaded, a single record is built from the current ids, so the encrypted
    /// file is rewritten on every completed download attempt.
    /// </summary>
    private static void SaveAds() {
        if (recordAds == null)
        {
            recordAds = new RecordAds()
            {
                ads = new RecordAdsData[] {
                new RecordAdsData() {
                    id_Android_app_id = id_Android_app_id,
                    id_Android_banner = id_Android_banner,
                    id_Android_interstitial = id_Android_interstitial,

                    id_iOS_app_id = id_iOS_app_id,
                    id_iOS_banner = id_iOS_banner,
                    id_iOS_interstitial = id_iOS_interstitial,

                    id_UnityAds_android = id_UnityAds_android,
                    id_UnityAds_iOS = id_UnityAds_iOS }
                }
            };
        }

        XMLStoreClass.SaveToEncrypted(recordAds, AdsFileName);
    }

    /// <summary>
    /// Returns null when the encrypted loader yields nothing.
    /// </summary>
    private static RecordAds LoadAds(string fileName) {
        var list = XMLStoreClass.LoadFromEncrypted(typeof(RecordAds), fileName);
        if (list != null)
            return (RecordAds)list;
        return null;
    }

    private static void LoadAds() {
        recordAds = LoadAds(AdsFileName);
    }

    /// <summary>
    /// The coroutine runs on the first MonoBehaviour found on Root.
    /// </summary>
    private static void LoadAdsFromUrl() {
        if (ieLoadAdsFromUrl == null) {
            ieLoadAdsFromUrl = IELoadAdsFromUrl(XmlUrl + AdsFileName);
            ObjBase.Root.GetComponent<MonoBehaviour>().StartCoroutine(ieLoadAdsFromUrl);
        }
    }

    /// <summary>
    /// The downloaded text is written to a separate ".new" file and read back through the same
    /// encrypted loader as the stored copy, so a download that cannot be parsed counts as a
    /// failure.
    /// </summary>
    private static IEnumerator IELoadAdsFromUrl(string url) {
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null && www.text != null) {
            System.IO.File.WriteAllText(XMLStoreClass.getPath() + AdsFileName + ".new", www.text);
            OnLoadAdsFromUrlComplete(LoadAds(AdsFileName + ".new"));
        }
        else
            OnLoadAdsFromUrlComplete(null);
    }

    /// <summary>
    /// This is where a download started by Init ends. Either outcome saves the record and calls
    /// InitAds, which creates the providers.
    /// </summary>
    private static void OnLoadAdsFromUrlComplete(RecordAds res) {
        if (res == null) {
            Debug.Log(". . . . . . BANNER data load complete: FAIL");
            LoadAds();
        }
        else {
            Debug.Log(". . . . . . BANNER data load complete: SUCCESS");
            recordAds = res;
        }
        SaveAds();

        InitAds();
    }
}
