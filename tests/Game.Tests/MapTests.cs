// The map's jobs (issue 4) through the player's map scene: the city menu, the play button, the settings,
// the task, the rating, the award, the counter and the intro; then the rules they rest on.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		/// <summary>
		/// Each read asks LEVELS.GetLevelDataSet again, which is the same source Play.Destroyed
		/// walks in play order.
		/// </summary>
		static LevelData[] Levels { get { return LEVELS.GetLevelDataSet (); } }

		/// <summary>
		/// Looks the key up through RecordLocalization, so the expected text follows the session's
		/// current language rather than a fixed string.
		/// </summary>
		static string Loc (string key) { return RecordLocalization.getStringLoc (key).getString (); }

		/// <summary>
		/// Play.Find returns only active objects, so a hidden path fails here with a null reference
		/// rather than with a false assertion.
		/// </summary>
		static string Pic (string path) { return Play.Find (path).GetComponent<SpriteTextureMap2D> ().getPictureName (); }

		/// <summary>The map as the player meets it: the shade has lifted from the screen.</summary>
		static Play Map ()
		{
			// Taps sent before this 1.1 s wait would reach the map while it is still shaded.
			return new Play ().Start ("scene").Do ("wait 1.1");
		}

		/// <summary>Back to the map the way a level leaves: the exit message reloads the scene.</summary>
		static void ReloadMap (Play play)
		{
			// The 2.5 s wait lets the reloaded scene start, so anything the map decides on start
			// (award, task button, rating event) is decided again from the current account.
			ObjBase.SendMessageUp ("MESSAGE_EXITGAME");
			play.Do ("wait 2.5");
		}

		[Fact]
		public void CityMenuShowsAnOpenCityAndStartsIt ()
		{
			// With nothing played, BFUCK is the open city and its menu offers a first run.
			Play play = Map ().Do ("tap LABLE-BFUCK");
			MenuCity menu = Play.Find ("MENU-CITY").GetComponent<MenuCity> ();

			Assert.Equal ("关卡1", menu.textTitle.text);
			// The population prints with a space between thousands and a trailing space, the same
			// format the collected line and the sinner counter use.
			Assert.Equal (Loc ("txt_sinners") + ": 12 345 ", menu.textSinners.text);
			Assert.Equal ("cities/city-pic-BFUCK", menu.pic.sprite.name);
			Assert.Equal (Loc ("txt_ready"), menu.textStatus.text);
			// Nothing has been collected yet, so the collected line stays hidden.
			Assert.False (menu.textCollected.gameObject.activeSelf);
			Assert.Equal (Loc ("txt_destroy"), menu.buttonStart.GetComponentInChildren<Text> ().text);

			play.Do ("click button-start", "wait 2");
			// The start button goes to the city's own level scene once the 2 s transition is over.
			Assert.Equal ("scene-bfuck", SCENE.currScene.sceneName);
		}

		[Fact]
		public void PlayedCityOffersToPlayAgain ()
		{
			Play play = new Play ();
			// Played below the first star: still the available level.
			ACCOUNT.AddResults (LEVELS.ID_BFUCK, 100);
			play.Start ("scene").Do ("wait 1.1", "tap LABLE-BFUCK");
			MenuCity menu = Play.Find ("MENU-CITY").GetComponent<MenuCity> ();

			// The 100 collected now shows, in the same number format as the population.
			Assert.Equal (Loc ("txt_collected") + ": 100 ", menu.textCollected.text);
			Assert.Equal (Loc ("txt_again"), menu.buttonStart.GetComponentInChildren<Text> ().text);
			// The map's play button takes the replay icon because the available level has already
			// been played.
			Assert.Equal ("icon-replay.png", Pic ("BUTTON-PLAY(Clone)/icon"));
		}

		[Fact]
		public void ClosedCityTellsWhatOpensIt ()
		{
			// The second city is closed on a fresh account.
			Play play = Map ().Do ("tap LABLE-SOCHI");
			MenuCity menu = Play.Find ("MENU-CITY").GetComponent<MenuCity> ();
			Assert.False (menu.buttonStart.activeSelf);
			Assert.Equal (Loc ("TXT_CLOSE"), menu.textStatus.text);
			// The 8 500 in this text is the mutant count still lacking to open the city.
			Assert.Equal ("打开这座城市\n缺乏\n8 500  突变体\n", menu.textMore.text);
			Assert.Equal (Loc ("txt_required_mutants"), menu.textRequired.text);

			// With an orbital the time it needs at its rate (10 a second): 8500 in 15 minutes.
			play.Do ("tap bg");
			ACCOUNT.SetOrbitalId ("ID_ORBITAL_1");
			// The menu is closed first so that this tap builds it again from the changed account.
			play.Do ("tap LABLE-SOCHI");
			menu = Play.Find ("MENU-CITY").GetComponent<MenuCity> ();
			Assert.Equal ("收集它们\n百分比 0 小时. 15 分.", menu.textRequired.text);

			// The orbital has collected enough, but the previous city has no star yet.
			play.Do ("tap bg");
			// 9000 is more than the 8 500 needed, so only the star condition is left and the
			// required line hides.
			ACCOUNT.AddOrbitalCollected (9000);
			play.Do ("tap LABLE-SOCHI");
			menu = Play.Find ("MENU-CITY").GetComponent<MenuCity> ();
			Assert.False (menu.buttonStart.activeSelf);
			Assert.Equal ("打开\n我们必须摧毁城市。\n关卡1", menu.textMore.text);
			Assert.False (menu.textRequired.gameObject.activeSelf);
		}

		[Fact]
		public void PlayButtonStartsTheAvailableLevel ()
		{
			Play play = new Play ();
			// Destroying the first level makes the second city the available one, and it is
			// unplayed, so it gets no replay icon.
			Play.Destroyed (1);
			play.Start ("scene").Do ("wait 1.1");
			Assert.NotEqual ("icon-replay.png", Pic ("BUTTON-PLAY(Clone)/icon"));

			// The play button opens that level's scene directly, with no city menu in between.
			play.Do ("tap BUTTON-PLAY(Clone)", "wait 2");
			Assert.Equal ("scene-sochi", SCENE.currScene.sceneName);
		}

		[Fact]
		public void EveryMarkerOpensItsCityWhicheverCityTheCameraFaces ()
		{
			foreach (LevelData facing in Levels) {
				Play play = new Play ();
				// Every city shown; the camera turns to the one played last.
				Play.Destroyed (Levels.Length);
				// Set after the constructor, which clears it, and before Start, so the map faces
				// this city when it loads.
				SCENE.currLevel = facing;
				play.Start ("scene").Do ("wait 1.1");
				foreach (LevelData level in Levels) {
					play.Do ("tap " + level.lable);
					Assert.Equal (level.cityName.getString (), Play.Find ("MENU-CITY").GetComponent<MenuCity> ().textTitle.text);
					// The 0.5 s wait lets the menu close before the next marker is tapped.
					play.Do ("tap bg", "wait 0.5");
				}
			}
		}

		[Fact]
		public void SettingsSwitchLanguageMusicAndSound ()
		{
			// A fresh session marks the uk button and not ru.
			Play play = Map ().Do ("tap settings");
			Assert.Equal ("button3.png", Pic ("MENU-SETTINGS/uk/butt"));
			Assert.NotEqual ("button3.png", Pic ("MENU-SETTINGS/ru/butt"));

			// Music and sound are separate switches: music drives SoundManager's mute and sound
			// drives ObjBase.mute; a second tap restores each.
			play.Do ("tap switch-music");
			Assert.True (SoundManager.MANAGER.isMuted ());
			Assert.Equal ("switch-off.png", Pic ("MENU-SETTINGS/switch-music"));
			play.Do ("tap switch-music");
			Assert.False (SoundManager.MANAGER.isMuted ());
			Assert.Equal ("switch-on.png", Pic ("MENU-SETTINGS/switch-music"));

			play.Do ("tap switch-sound");
			Assert.True (ObjBase.mute);
			Assert.Equal ("switch-off.png", Pic ("MENU-SETTINGS/switch-sound"));
			play.Do ("tap switch-sound");
			Assert.False (ObjBase.mute);

			// Choosing a language reloads the map, which closes settings; the extra 1.1 s wait and
			// tap below reopen them.
			play.Do ("tap ru", "wait 2.5");
			Assert.Equal (Language.Russian, PUBLIC.language);
			Assert.StartsWith ("Земля поражена", Play.Shown ("text-intro"));
			play.Do ("wait 1.1", "tap settings");
			Assert.Equal ("button3.png", Pic ("MENU-SETTINGS/ru/butt"));

			play.Do ("tap us", "wait 2.5");
			Assert.Equal (Language.English, PUBLIC.language);
			Assert.StartsWith ("Mother Eath", Play.Shown ("text-intro"));
		}

		[Fact]
		public void TaskOpensWhenABonusCityIsDue ()
		{
			Play play = new Play ();
			// After level 3, with a weapon so that no award is due.
			Play.Destroyed (3);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", 1);
			// A task date one minute in the past makes the task due, so its button pulses by
			// looping ObjectScale.
			ACCOUNT.SetTask (null, DateTime.Now.AddMinutes (-1).ToFileTimeUtc ());
			play.Start ("scene").Do ("wait 1.1");
			Assert.True (Play.Find ("task").GetComponent<ObjectScale> ().loop);

			play.Do ("tap task");
			Assert.NotNull (Play.Find ("MENU-TASK(Clone)"));
			// Opening the task stops the pulse.
			Assert.False (Play.Find ("task").GetComponent<ObjectScale> ().loop);
			play.Do ("tap button-close");
			Assert.Null (Play.Find ("MENU-TASK(Clone)"));

			DateTime next = new DateTime (2030, 3, 15, 9, 30, 0, DateTimeKind.Utc);
			// TASK.reset schedules the next task for this future time, and the reload makes the
			// map read it, so the button shows its off picture.
			TASK.reset (next.ToFileTimeUtc ());
			ReloadMap (play);
			Assert.Equal ("button3-off.png", Pic ("task"));
			play.Do ("tap task");
			MenuAlert alert = Play.Find ("MENU-ALERT(Clone)").GetComponent<MenuAlert> ();
			Assert.Equal ("No tasks available!", alert.textTitle.text);
			Assert.Equal ("Next task date:\nFriday, 15 March, 2030\n" + next.ToShortTimeString (), alert.textMessage.text);
			play.Do ("tap bg");
			Assert.Null (Play.Find ("MENU-ALERT(Clone)"));
		}

		[Fact]
		public void TaskButtonIsGoneUpToLevelThree ()
		{
			Map ();
			// With no level played there is no bonus city, and the task button is not active.
			Assert.Null (TASK.getBonusCity ());
			Assert.Null (Play.Find ("task"));
		}

		[Fact]
		public void RatingShowsTheRankAndFollowsItsChange ()
		{
			Play play = Map ().Do ("tap CONTROL-RATING(Clone)", "wait 0.1");
			Assert.Equal ("Recruit", Play.Shown ("MENU-RATING/txt-rating"));
			Assert.Equal ("rating-1.png", Pic ("MENU-RATING/pic"));
			Assert.Equal ("Recruit", Play.Shown ("CONTROL-RATING(Clone)"));

			play.Do ("wait 2");
			// A large result for the first city raises the rank to Private, and the control
			// follows it within 2 s without a reload.
			ACCOUNT.AddResults (LEVELS.ID_BFUCK, 3, 1000000);
			play.Do ("wait 2");
			Assert.Equal ("Private", Play.Shown ("CONTROL-RATING(Clone)"));

			// Only the log lines written after this count are searched, so the achievement event
			// must come from the reload.
			int from = play.Log.Count;
			ReloadMap (play);
			Assert.Contains ("[Log] Flurry: event Achievement {value=Private}", play.Log.GetRange (from, play.Log.Count - from));
		}

		[Fact]
		public void AwardArmsTheFourthLevelOnce ()
		{
			Play play = new Play ();
			Play.Destroyed (3);
			// Checked after three frames, without the shade wait: the award is given as the map
			// starts.
			play.Start ("scene").Runner.Frames (3);
			MenuAward menu = Play.Find ("MENU-AWARD-EXTERMS").GetComponent<MenuAward> ();

			Assert.Equal (new[] { "1", "2", "10" }, menu.items.ConvertAll (i => i.textCount.text).ToArray ());
			Assert.Equal (1, ACCOUNT.GetWeaponCount ("ID_EXTERMS_BANG"));
			Assert.Equal (2, ACCOUNT.GetWeaponCount ("ID_EXTERMS_QUAKE"));
			Assert.Equal (10, ACCOUNT.GetWeaponCount ("ID_EXTERMS_ASTEROID"));
			Assert.Equal (0, ACCOUNT.GetCollected (Levels [3].id));
			// The same start sets the task date to today, leaves the fourth level unplayed and
			// gives no orbital.
			Assert.Equal (DateTime.Today.ToFileTimeUtc (), ACCOUNT.GetTask ().date);
			Assert.Null (ACCOUNT.GetOrbitalId ());

			play.Do ("wait 1.1", "tap bg", "wait 0.1");
			Assert.Null (Play.Find ("MENU-AWARD-EXTERMS"));
			ReloadMap (play);
			Assert.Null (Play.Find ("MENU-AWARD-EXTERMS"));
			// The award is given once: after a reload no menu opens and the bang count stays at 1.
			Assert.Equal (1, ACCOUNT.GetWeaponCount ("ID_EXTERMS_BANG"));
		}

		[Fact]
		public void FirstOrbitalIsGrantedWhenOneIsAvailable ()
		{
			Play play = new Play ();
			// With four levels destroyed, the first orbital is granted and no award menu opens.
			Play.Destroyed (4);
			play.Start ("scene").Runner.Frames (3);

			Assert.Equal ("ID_ORBITAL_1", ACCOUNT.GetOrbitalId ());
			Assert.Null (Play.Find ("MENU-AWARD-EXTERMS"));
		}

		[Fact]
		public void CounterFollowsTheAccountAndTheIntroScrolls ()
		{
			Play play = Map ();
			Transform intro = Play.Find ("text-intro").transform;
			float x = intro.localPosition.x;
			ACCOUNT.AddResults (LEVELS.ID_BFUCK, 1, 9000);
			play.Do ("wait 1");
			// A second after the results the counter still reads 0; it shows 9 000 only after a
			// money change and one frame.
			Assert.Equal ("0 ", Play.Shown ("COUNTER-SINNERS(Clone)"));
			// The intro scrolls left 30 units in that second, checked to 0 decimals.
			Assert.Equal (x - 30, intro.localPosition.x, 0);

			ACCOUNT.AddMoneyIngame (5);
			play.Runner.Frames (1);
			Assert.Equal ("9 000 ", Play.Shown ("COUNTER-SINNERS(Clone)"));
		}

		[Fact]
		public void IntroShowsTheFinishOnceEveryCityIsDestroyed ()
		{
			Play play = new Play ();
			foreach (LevelData level in Levels)
				ACCOUNT.AddResults (level.id, 1, 1);
			play.Start ("scene").Runner.Frames (1);
			// Once every city has a result, the intro shows this finish text from its first frame.
			Assert.Equal ("INFECTION IS TEMPORARY SUSPENDED. Waiting for instructions!", Play.Shown ("text-intro"));
		}
	}
}
