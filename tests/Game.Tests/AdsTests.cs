/*
 * Runs whole game sessions through Play to check the ad code: the server config that BANNER loads,
 * the banner's effect on the HUD, the interstitial, the studio's own ads and their saved states,
 * and the logged analytics events. Each test starts from Fresh, which resets BANNER's statics.
 * Tests that need web content point GAME_WEB_ROOT at a new temp folder through Web and write files
 * there with Serve, so that WWW reads a URL's host and path from that folder. A later session in
 * the same test reads an earlier session's saved data by setting GAME_DATA_PATH to that session's
 * DataPath before Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using RalriNia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class AdsTests
	{
		/// <summary>
		/// URL of the studio's ad list, which ServeOwnAds writes under the web folder at its host
		/// and path.
		/// </summary>
		const string AdList = "https://www.ads-host.example/data-apps/apps-ads.xml";

		/// <summary>
		/// A fresh session with BANNER's statics (loaded config, timers) as at the program's start: the
		/// game never resets them.
		/// </summary>
		static Play Fresh ()
		{
			Play play = new Play ();
			Play.SetStatic (typeof(BANNER), "recordAds", null);
			Play.SetStatic (typeof(BANNER), "ieLoadAdsFromUrl", null);
			Play.SetStatic (typeof(BANNER), "isReady", false);
			Play.SetStatic (typeof(BANNER), "showBannerOnStart", false);
			// Sets the last interstitial to half the minimum delay before zero.
			Play.SetStatic (typeof(BANNER), "lastInterstitialTime", -BANNER.minInterstitialDelay / 2.0f);
			Play.SetStatic (typeof(BANNER), "lastVideoTime", 0.0f);
			return play;
		}

		/// <summary>A fresh web folder named by GAME_WEB_ROOT.</summary>
		static string Web ()
		{
			// The GUID keeps each test's folder apart from every other test's. The environment
			// variable is process-wide, so every later WWW request in this process reads from
			// here.
			string web = Path.Combine (Path.GetTempPath (), "game-web-" + Guid.NewGuid ().ToString ("N"));
			Environment.SetEnvironmentVariable ("GAME_WEB_ROOT", web);
			return web;
		}

		static void Serve (string web, string url, string text)
		{
			Uri u = new Uri (url);
			string file = Path.Combine (web, u.Host + u.AbsolutePath);
			// The nested folders are made first, because WriteAllText does not create them.
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllText (file, text);
		}

		/// <summary>The ads config as the server keeps it: encrypted, as the game saves it.</summary>
		static void ServeConfig (Play play, string web, params RecordAdsData[] ads)
		{
			// Uses the game's own saver to write an encrypted temp file named served in the data
			// folder. Its text is then copied to the config URL and the temp file is removed.
			XMLStoreClass.SaveToEncrypted (new RecordAds { ads = ads }, "served");
			Serve (web, BANNER.XmlUrl + ACCOUNT.APP_ID + ".ads", File.ReadAllText (Path.Combine (play.DataPath, "served")));
			File.Delete (Path.Combine (play.DataPath, "served"));
		}

		static RecordAdsData Ad (string id, int delayMins)
		{
			// Every URL is built from the id, so a test can compare a shown picture or a logged
			// URL against a second Ad call with the same id.
			return new RecordAdsData {
				ads_id = id, app_ids = new List<string> { ACCOUNT.APP_ID }, delay_mins = delayMins,
				pic_url = "https://www.ads-host.example/pics/" + id + ".png",
				video_url = "https://www.ads-host.example/video/" + id + ".mp4",
				goto_url_android = "https://www.ads-host.example/go/" + id
			};
		}

		/// <summary>The studio's ad list (plain XML) and each ad's picture.</summary>
		static void ServeOwnAds (string web, params RecordAdsData[] ads)
		{
			MemoryStream xml = new MemoryStream ();
			// Unlike the config, the list is plain XmlSerializer output, served as UTF-8 text.
			new XmlSerializer (typeof(RecordAds)).Serialize (xml, new RecordAds { ads = ads });
			Serve (web, AdList, Encoding.UTF8.GetString (xml.ToArray ()));
			// Each picture only has to exist for WWW to load it; its content is never read as an
			// image.
			foreach (RecordAdsData ad in ads)
				Serve (web, ad.pic_url, "picture");
		}

		static List<RecordAdsState> SavedStates ()
		{
			// Reads the list the game saved under ads_states, the same name that ShowAgain and
			// ClickedOwnAdComesBackAfterADay write to seed earlier shows.
			return (List<RecordAdsState>)XMLStoreClass.LoadFromEncrypted (typeof(List<RecordAdsState>), "ads_states");
		}

		static bool Logged (Play play, string line)
		{
			// Needs an exact match with a whole log line, not a substring.
			return play.Log.Contains (line);
		}

		[Fact]
		public void ConfigComesFromTheServerAndServesOfflineStarts ()
		{
			Play online = Fresh ();
			string web = Web ();
			RecordAdsData mine = new RecordAdsData { app_ids = new List<string> { ACCOUNT.APP_ID }, id_Android_banner = "banner-7", id_Android_interstitial = "inter-7" };
			RecordAdsData other = new RecordAdsData { app_ids = new List<string> { "other.app" }, id_Android_banner = "banner-other" };
			// Only the entry whose app_ids holds this app's id should count: banner-7 shows, and
			// banner-other never appears.
			ServeConfig (online, web, mine, other);
			online.Start ("scene");
			online.Do ("wait 1");

			Assert.True (BANNER.IsReady ());
			Assert.True (Logged (online, "[Log] . . . . . . BANNER data load complete: SUCCESS"));
			Assert.True (Logged (online, "[Log] AdMob: banner banner-7 shown"));
			Assert.DoesNotContain (online.Log, l => l.Contains ("banner-other"));
			string saved = Path.Combine (online.DataPath, ACCOUNT.APP_ID + ".ads");
			// The saved copy must not hold the id in plain text.
			Assert.DoesNotContain ("banner-7", File.ReadAllText (saved));

			Play offline = Fresh ();
			// The new session reads the first session's data folder, where its saved config lies;
			// its load fails, yet banner-7 still shows from that copy.
			Environment.SetEnvironmentVariable ("GAME_DATA_PATH", online.DataPath);
			offline.Start ("scene");
			offline.Do ("wait 1");

			Assert.True (Logged (offline, "[Log] . . . . . . BANNER data load complete: FAIL"));
			Assert.True (Logged (offline, "[Log] AdMob: banner banner-7 shown"));
			Assert.True (BANNER.IsReady ());

			// The server answers, but with no ads file: the saved one still serves, ids as at a new start.
			Play broken = Fresh ();
			// Puts the banner id back to its starting value, so banner-7 can only come from the
			// saved file.
			Play.SetStatic (typeof(BANNER), "id_Android_banner", "YOUR_ADMOB_ANDROID_BANNER_ID");
			Environment.SetEnvironmentVariable ("GAME_DATA_PATH", online.DataPath);
			// Names the web folder for this session; its config URL now holds text that is not an
			// ads file.
			Environment.SetEnvironmentVariable ("GAME_WEB_ROOT", web);
			Serve (web, BANNER.XmlUrl + ACCOUNT.APP_ID + ".ads", "not an ads file");
			broken.Start ("scene");
			broken.Do ("wait 1");
			Assert.True (Logged (broken, "[Log] . . . . . . BANNER data load complete: FAIL"));
			Assert.True (Logged (broken, "[Log] AdMob: banner banner-7 shown"));
		}

		[Fact]
		public void BannerShowsOnLiteMovesTheHudAndIsGoneOnFull ()
		{
			Play lite = Fresh ().Start ("start");
			lite.Do ("wait 3");
			float height = BANNER.getSize ().y;
			Assert.True (height > 0);
			Assert.True (BANNER.IsVisible ());
			// The controls panel sits at the lower edge of the screen plus 5, raised by the banner
			// height. For example, a screen height of 800 and a banner 50 high give -(400 - 50 -
			// 5) = -345.
			Assert.Equal (-(Screen.height / 2f - height - 5), Play.Find ("PANEL-CONTROLS(Clone)").transform.localPosition.y);

			// Makes the store's purchase succeed, so the in-app button turns the account full.
			UnityEngine.Purchasing.Store.Pays = true;
			lite.Do ("tap arrow", "wait 1", "tap settings", "tap button-iap", "wait 2");
			Assert.True (ACCOUNT.IsFull ());
			Assert.False (BANNER.IsVisible ());
			Assert.Contains (lite.Log, l => l.StartsWith ("[Log] AdMob: banner ") && l.EndsWith (" hidden"));

			Play full = Fresh ();
			// This session loads the full account saved by the lite session: no banner call is
			// logged, and the panel drops back to -(height / 2 - 5).
			Environment.SetEnvironmentVariable ("GAME_DATA_PATH", lite.DataPath);
			full.Start ("start");
			full.Do ("wait 3");
			Assert.True (ACCOUNT.IsFull ());
			Assert.DoesNotContain (full.Log, l => l.StartsWith ("[Log] AdMob: banner"));
			Assert.Equal (Vector2.zero, BANNER.getSize ());
			Assert.Equal (-(Screen.height / 2f - 5), Play.Find ("PANEL-CONTROLS(Clone)").transform.localPosition.y);
		}

		[Fact]
		public void MapShowsTheInterstitialThenChecksTheAward ()
		{
			Play play = Fresh ();
			Play.Destroyed (2);
			play.Start ("scene");
			play.Do ("wait 95");
			Assert.True (BANNER.HasInterstitial ());
			Play.Destroyed (3);
			play.Do ("tap settings", "tap ru");

			// Steps one frame at a time until the interstitial opens, so the award menu can be
			// checked as absent before the interstitial closes.
			while (!play.Log.Exists (l => l.EndsWith (" opened")))
				play.Runner.Frames (1);
			Assert.Null (Play.Find ("MENU-AWARD-EXTERMS"));
			play.Do ("wait 1");
			Assert.True (play.Log.Exists (l => l.StartsWith ("[Log] AdMob: interstitial ") && l.EndsWith (" closed")));
			Assert.NotNull (Play.Find ("MENU-AWARD-EXTERMS"));
		}

		[Fact]
		public void OwnAdsShowFromTheAwardAndTheMapAndKeepTheirState ()
		{
			Play play = Fresh ();
			ServeOwnAds (Web (), Ad ("planes", 30), Ad ("boats", 30));
			Play.Destroyed (3);
			play.Start ("scene");
			play.Do ("wait 1");
			Assert.NotNull (Play.Find ("MENU-AWARD-EXTERMS"));
			Assert.True (BANNER.HasRewardedVideo ());

			play.Do ("click button-close");
			// The first ad in the list, planes, is the one shown when the award menu closes.
			Assert.Equal (Ad ("planes", 30).pic_url, Shown ());
			Assert.True (Logged (play, "[Log] PlayFullScreenMovie https://www.ads-host.example/video/planes.mp4"));
			play.Do ("click button-goto");
			Assert.True (Logged (play, "[Log] OpenURL https://www.ads-host.example/go/planes"));
			Assert.True (Logged (play, "[Log] Flurry: event MyBanner.planes {value=FirstClick}"));
			Assert.Null (Play.Find ("BannerMyShow(Clone)"));

			// A video is due again after 6 minutes, but the interstitial, due too, goes first.
			play.Do ("wait 362", "tap settings", "tap ru", "wait 3", "tap settings", "tap us", "wait 3");
			Assert.Equal (Ad ("boats", 30).pic_url, Shown ());
			play.Do ("click button-close");
			Assert.True (Logged (play, "[Log] Flurry: event MyBanner.boats {value=Closed}"));
			Assert.Null (Play.Find ("BannerMyShow(Clone)"));
			List<RecordAdsState> states = SavedStates ();
			// One saved state per shown ad, in show order; only planes was clicked.
			Assert.Equal (new[] { "planes True", "boats False" }, states.ConvertAll (s => s.ads_id + " " + s.clicked));
			// The date is a Windows file time of the last show, so it must fall within the last
			// minute.
			Assert.InRange (DateTime.FromFileTimeUtc (states [1].date), DateTime.UtcNow.AddMinutes (-1), DateTime.UtcNow);
			Assert.False (BANNER.HasRewardedVideo ());
		}

		static string Shown ()
		{
			// WWW names each texture after the URL it came from, so this returns the picture URL
			// of the ad on screen.
			return Play.Find ("BannerMyShow(Clone)").transform.Find ("image").GetComponent<RawImage> ().texture.name;
		}

		[Fact]
		public void ClickedOwnAdComesBackAfterADay ()
		{
			Play play = Fresh ();
			ServeOwnAds (Web (), Ad ("boats", 30), Ad ("planes", 30));
			// The ad whose show date comes first is offered once that date has passed: a click a day ago.
			XMLStoreClass.SaveToEncrypted (new List<RecordAdsState> {
				new RecordAdsState { ads_id = "boats", clicked = true, date = DateTime.UtcNow.AddHours (-23).ToFileTime () },
				new RecordAdsState { ads_id = "planes", clicked = true, date = DateTime.UtcNow.AddHours (-25).ToFileTime () }
			}, "ads_states");
			play.Start ("scene");
			play.Do ("wait 1");

			// Planes, clicked 25 hours ago, fell due an hour ago; boats, clicked 23 hours ago, is
			// not due for another hour. So a video is ready.
			Assert.True (BANNER.HasRewardedVideo ());
		}

		[Fact]
		public void FullAccountGetsNoOwnAdWhenTheAwardCloses ()
		{
			Play play = Fresh ();
			ServeOwnAds (Web (), Ad ("planes", 30));
			// The account is full before the session starts, so closing the award menu must bring
			// no own ad, video or picture.
			ACCOUNT.SetFull ();
			Play.Destroyed (3);
			play.Start ("scene");
			play.Do ("wait 1", "click button-close", "wait 1");

			Assert.Null (Play.Find ("MENU-AWARD-EXTERMS"));
			Assert.DoesNotContain (play.Log, l => l.StartsWith ("[Log] PlayFullScreenMovie"));
			Assert.Null (Play.Find ("BannerMyShow(Clone)"));
		}

		[Fact]
		public void OwnAdWhosePictureFailsIsNotShown ()
		{
			Play play = Fresh ();
			string web = Web ();
			ServeOwnAds (web, Ad ("planes", 30));
			// Without its picture file, WWW ends the picture's request with an error; the ad is
			// then neither ready nor shown.
			File.Delete (Path.Combine (web, "www.ads-host.example/pics/planes.png"));
			Play.Destroyed (3);
			play.Start ("scene");
			play.Do ("wait 1", "click button-close", "wait 1");

			Assert.False (BANNER.HasRewardedVideo ());
			Assert.Null (Play.Find ("BannerMyShow(Clone)"));
		}

		/// <summary>The award menu, closed, shows the own ad; its state was saved by an earlier show.</summary>
		static Play ShowAgain (RecordAdsState before)
		{
			Play play = Fresh ();
			ServeOwnAds (Web (), Ad (before.ads_id, 30));
			// Seeds the state an earlier show would have saved, before the game loads it at Start.
			XMLStoreClass.SaveToEncrypted (new List<RecordAdsState> { before }, "ads_states");
			Play.Destroyed (3);
			play.Start ("scene");
			return play.Do ("wait 1", "click button-close");
		}

		[Fact]
		public void OwnAdShownBeforeReportsTheFirstClickAndAClickSticks ()
		{
			// Shown before but never clicked: the first click still reports FirstClick.
			Play play = ShowAgain (new RecordAdsState { ads_id = "boats", date = DateTime.UtcNow.AddDays (-2).ToFileTime () });
			play.Do ("click button-goto");
			Assert.True (Logged (play, "[Log] Flurry: event MyBanner.boats {value=FirstClick}"));

			// Clicked an earlier time and only closed now: Closed is reported, and the saved
			// clicked flag stays true.
			play = ShowAgain (new RecordAdsState { ads_id = "planes", clicked = true, date = DateTime.UtcNow.AddHours (-25).ToFileTime () });
			play.Do ("click button-close");
			Assert.True (Logged (play, "[Log] Flurry: event MyBanner.planes {value=Closed}"));
			Assert.True (SavedStates () [0].clicked);
		}

		[Fact]
		public void SessionAndGameEventsAreLogged ()
		{
			Play play = Fresh ();
			LevelData[] levels = LEVELS.GetLevelDataSet ();
			Play.Destroyed (3);
			// One bang in stock, so tapping it uses it instead of offering a purchase.
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", 1);
			play.Start (levels [3].scene);
			play.Do ("wait 1.1", "tap bang", "tap building-1", "tap building-2", "tap building-3", "tap building-4", "wait 2");
			play.Do ("tap button-exit", "wait 3", "tap quake", "key Escape");

			string city = levels [3].cityName.en;
			// The events must come in exactly this order. The Quest event carries the collected
			// count that ACCOUNT holds after the level.
			Assert.Equal (new[] {
				"[Log] Flurry: session start",
				"[Log] Flurry: event use {value=ID_EXTERMS_BANG}",
				"[Log] Flurry: event levelComplete {value=" + city + "}",
				"[Log] Flurry: event Quest {level=" + city + ", collected=" + ACCOUNT.GetCollected (levels [3].id) + "}",
				"[Log] Flurry: event Achievement {value=Private}",
				"[Log] Flurry: event buy {value=ID_EXTERMS_QUAKE}",
				"[Log] Flurry: session end"
			}, play.Log.FindAll (l => l.StartsWith ("[Log] Flurry: ")));
		}
	}
}
