using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		static float Fill (string bar) { return Play.Find (bar + "/fill").transform.localScale.x; }

		/// <summary>
		/// Taps, then one more frame: a tapped building falls in the frame after the press (the touch
		/// controller takes the press after the building's Update) and SceneGame, updated before the
		/// buildings, counts it in the next.
		/// </summary>
		static Play Tap (Play play, params string[] names)
		{
			foreach (string name in names)
				play.Do ("tap " + name);
			play.Runner.Frames (1);
			return play;
		}

		/// <summary>The level as the player meets it: the shade has lifted from the screen.</summary>
		static Play Level (string scene)
		{
			return new Play ().Start (scene).Do ("wait 1.1");
		}

		/// <summary>The red counter of fallen buildings under the city's title.</summary>
		static string Destroyed ()
		{
			foreach (ObjectText text in UnityEngine.Object.FindObjectsOfType (typeof(ObjectText)))
				if (text.getText ().StartsWith ("destroyed"))
					return text.GetComponentInChildren<TextMesh> ().text;
			return null;
		}

		static int Kills ()
		{
			return int.Parse (Play.Shown ("COUNTER-SINNERS(Clone)").Replace (" ", ""));
		}

		[Fact]
		public void PlayButtonOpensTheLevelWithItsHud ()
		{
			Play play = new Play ();
			LevelData[] levels = LEVELS.GetLevelDataSet ();
			for (int i = 0; i < 3; i++)
				ACCOUNT.AddResults (levels [i].id, levels [i].population);
			foreach (string id in new[] { EXTERMS.ID_BANG, EXTERMS.ID_QUAKE, EXTERMS.ID_ASTEROID })
				ACCOUNT.AddWeaponCount (id, 1);
			play.Start ("scene").Do ("wait 1.1", "tap BUTTON-PLAY(Clone)", "wait 3");

			Assert.Equal (levels [3].scene, SCENE.currScene.sceneName);
			Assert.Single (UnityEngine.Object.FindObjectsOfType (typeof(SCENE)));
			Assert.Equal ("0 ", Play.Shown ("COUNTER-SINNERS(Clone)"));
			Assert.Equal ("destroyed: 0 : 4", Destroyed ());
			// The score bar starts empty, its star marks dimmed at the one, two and three star kills.
			int[] stars = LEVELS.getStarsSinners (levels [3]);
			Assert.Equal (0f, Fill ("SCORE-SCALE(Clone)"));
			for (int i = 0; i < 3; i++) {
				GameObject mark = Play.Find ("SCORE-SCALE(Clone)/star-" + (i + 1));
				Assert.Equal (198f * stars [i] / levels [3].population, mark.transform.localPosition.x, 3);
				Assert.Equal (0.3f, mark.GetComponent<SpriteTextureMap2D> ().getAlpha ());
			}
			Assert.Equal (1f, Fill ("TIME-SCALE(Clone)"));
			Assert.Equal (1f, Fill ("HEALTH-SCALE(Clone)"));
			Assert.Equal ("MESSAGE_EXITGAME", Play.Find ("BUTTON-CLOSE-GAME(Clone)").GetComponent<TouchObject> ().onTapMessage);
			// In play the exterms in stock show their count, without the buy button.
			Assert.Equal ("1", Play.Shown ("EXTERMS-PANEL(Clone)/bang/count"));
			Assert.Null (Play.Find ("EXTERMS-PANEL(Clone)/bang/butt"));
			GameObject sky = Play.Find ("SKY-DARK(Clone)");
			Assert.Equal (Camera.main.transform, sky.transform.parent);
			Assert.Equal (1f, sky.GetComponent<Renderer> ().material.color.a);
			// The shade has lifted and lets taps through.
			GameObject shade = Play.Find ("DARKNESS(Clone)");
			Assert.Equal (0f, shade.GetComponent<Darkness> ().GetAlpha ());
			Assert.False (shade.GetComponent<Collider> ().enabled);
		}

		[Fact]
		public void TappedBuildingExplodesAndTheCityDarkens ()
		{
			Play play = Level ("scene-bfuck");
			// Not the bonus-task city: its bank went at the start.
			Assert.Null (Play.Find ("bank"));
			Tap (play, "building-1");

			Assert.Null (Play.Find ("building-1"));
			GameObject explosion = Play.Find ("SCENE/EXPLOSION1(Clone)");
			Assert.NotNull (explosion.GetComponent<SFXExplosion1> ());
			GameObject piece = Play.Find ("PIECE-1(Clone)0");
			Vector3 from = piece.transform.position;
			Assert.NotNull (piece.GetComponent<ObjectFallSimple> ());
			// A quarter of the city at its full population: 12 345 / 4.
			Assert.Equal ("3 086 ", Play.Shown ("COUNTER-SINNERS(Clone)"));
			Assert.Equal (3086f / 12345f, Fill ("SCORE-SCALE(Clone)"), 4);
			Assert.Equal ("destroyed: 1 : 4", Destroyed ());
			// One of four gone is darkness 0.5: the sky layer at 1 - 0.9 * 0.5, the light reddened.
			Assert.Equal (0.55f, Play.Find ("SKY-DARK(Clone)").GetComponent<Renderer> ().material.color.a, 4);
			Color light = Play.Find ("LIGHT").GetComponent<Light> ().color;
			Assert.Equal (new[] { 0.75f, 0.5f, 0.5f }, new[] { light.r, light.g, light.b });

			play.Runner.Frames (3);
			Assert.NotEqual (from, piece.transform.position);
			play.Do ("wait 2.5");
			Assert.Null (Play.Find ("PIECE-1(Clone)0"));
			Assert.True (explosion == null);
		}

		[Fact]
		public void ShipFiresDuringTheTimerUntilHealthRunsOut ()
		{
			Play play = Level ("scene-bfuck");
			Transform ship = Play.Find ("ship").transform;
			play.Runner.Frames (30);
			Assert.Null (Play.Find ("BULLET(Clone)"));

			play.Do ("tap building-1");
			// A bullet bursts within one frame's flight (1000 / 30) of the camera: nearly its full 100 damage.
			for (int i = 0; i < 60 && Fill ("HEALTH-SCALE(Clone)") == 1f; i++)
				play.Runner.Frames (1);
			Assert.InRange (Fill ("HEALTH-SCALE(Clone)"), 0f, 0.34f);
			play.Do ("wait 1");
			Vector3 toCamera = Camera.main.transform.position - ship.position;
			toCamera.y = 0;
			Assert.True (toCamera.magnitude < 700);
			Assert.True (Vector3.Angle (ship.forward, toCamera) <= 20);
			Assert.True (Fill ("HEALTH-SCALE(Clone)") < 1f);
			Assert.NotNull (Camera.main.GetComponent<ObjectJump> ());

			play.Do ("wait 8");
			Assert.Equal ("YOU KILLED!", Play.Find ("MENU-RESULTS-FAILED(Clone)/txt-reason").GetComponent<ObjectText> ().getText ());
			Assert.Equal ("你失败了！", Play.Shown ("MENU-RESULTS-FAILED(Clone)/txt-reason"));
			Assert.Equal (0f, Fill ("HEALTH-SCALE(Clone)"));
			Assert.Equal (-1, ACCOUNT.GetCollected (LEVELS.ID_BFUCK));
		}

		[Fact]
		public void FallenCityShowsResultsThenReplaysAndExits ()
		{
			Play play = Tap (Level ("scene-bfuck"), "building-1", "building-2", "building-3", "building-4");

			// Four quarters, each of a population that the evacuation has thinned a little.
			Assert.Equal (12332, ACCOUNT.GetCollected (LEVELS.ID_BFUCK));
			Assert.Equal (3, ACCOUNT.GetStars (LEVELS.ID_BFUCK));
			Assert.Equal (10, ACCOUNT.GetMoney ().ingame);
			// The HUD has gone from the screen, all of it.
			Transform container = Play.Find ("CONTAINER 2D").transform;
			Assert.Equal (1, container.childCount);
			Assert.Equal ("12 332 ", Play.Shown ("MENU-RESULTS(Clone)/text-count"));
			Assert.Equal ("/ 12 345 ", Play.Shown ("MENU-RESULTS(Clone)/text-population"));
			Assert.Equal ("12 332 ", Play.Shown ("MENU-RESULTS(Clone)/text-best"));
			Assert.Equal ("10", Play.Shown ("MENU-RESULTS(Clone)/text-bonus"));
			Assert.Equal ("stars-3.png", Play.Find ("MENU-RESULTS(Clone)/stars").GetComponent<SpriteTextureMap2D> ().getPictureName ());
			Assert.Equal ("next city available: 关卡2", Play.Shown ("MENU-RESULTS(Clone)/text-next"));
			Assert.Null (Play.Find ("MENU-RESULTS(Clone)/text-need"));

			play.Do ("tap button-replay", "wait 3");
			Assert.Equal ("scene-bfuck", SCENE.currScene.sceneName);
			Assert.NotNull (Play.Find ("building-1"));
			Assert.Equal ("0 ", Play.Shown ("COUNTER-SINNERS(Clone)"));

			play.Do ("tap BUTTON-CLOSE-GAME(Clone)", "wait 3");
			Assert.IsType<SceneMain> (SCENE.currScene);
			Assert.NotNull (Play.Find ("LABLE-BFUCK/LABLE-DESTROYED-3(Clone)"));
			Assert.NotNull (Play.Find ("LABLE-SOCHI/LABLE-OPEN(Clone)"));
			Assert.Equal ("12 332 ", Play.Shown ("COUNTER-SINNERS(Clone)"));
		}

		[Fact]
		public void BankOfTheBonusCityPaysWhenTheCityFalls ()
		{
			Play play = new Play ();
			// The task falls due; the only open city, the first, becomes the bonus city.
			TASK.reset (DateTime.Now.ToFileTimeUtc () - 1);
			Tap (play.Start ("scene-bfuck").Do ("wait 1.1"), "bank");
			Assert.Equal (LEVELS.ID_BFUCK, ACCOUNT.GetTask ().scene_id);
			Assert.NotNull (Play.Find ("CONTAINER 2D/MESSAGE-BANK(Clone)"));

			Tap (play, "building-1", "building-2", "building-3", "building-4");
			// The award (10) and the bank bonus, half the cost of a bang (300 / 2).
			Assert.Equal ("160", Play.Shown ("MENU-RESULTS(Clone)/text-bonus"));
			Assert.Equal (160, ACCOUNT.GetMoney ().ingame);
			Assert.Null (ACCOUNT.GetTask ().scene_id);
			Assert.True (ACCOUNT.GetTask ().date > DateTime.Now.ToFileTimeUtc ());
		}

		[Fact]
		public void BankBonusNeedsAStar ()
		{
			Play play = new Play ();
			ACCOUNT.SetTask (LEVELS.ID_SF, DateTime.Now.ToFileTimeUtc () - 1);
			play.Start ("scene-sf").Do ("wait 1.1", "tap ship", "tap bank", "wait 15.5");
			Tap (play, "building-1", "building-2", "building-3", "building-4");

			Assert.NotNull (Play.Find ("MENU-RESULTS(Clone)"));
			Assert.Equal (0, ACCOUNT.GetMoney ().ingame);
			Assert.Equal (LEVELS.ID_SF, ACCOUNT.GetTask ().scene_id);
			Assert.Equal (-1, ACCOUNT.GetCollected (LEVELS.ID_SF));
		}

		[Fact]
		public void TimerEndDecidesByTheFirstStar ()
		{
			// Below one star (a quarter of the city) the level is lost.
			Play play = Level ("scene-sf").Do ("tap ship", "tap building-1", "wait 30.5");
			Assert.Equal ("TIME IS OVER!", Play.Find ("MENU-RESULTS-FAILED(Clone)/txt-reason").GetComponent<ObjectText> ().getText ());
			Assert.Equal (-1, ACCOUNT.GetCollected (LEVELS.ID_SF));

			// Three quarters make it won; the first city, played without a star, still wants kills.
			play = new Play ();
			ACCOUNT.AddResults (LEVELS.ID_BFUCK, 100);
			play.Start ("scene-sf").Do ("wait 1.1", "tap ship", "tap building-1", "tap building-2", "tap building-3", "wait 30.5");
			Assert.Equal (2, ACCOUNT.GetStars (LEVELS.ID_SF));
			string need = Play.Shown ("MENU-RESULTS(Clone)/text-need");
			Assert.StartsWith ("kill ", need);
			Assert.EndsWith (" monsters to open next city", need);
			Assert.Null (Play.Find ("MENU-RESULTS(Clone)/text-next"));
		}

		[Fact]
		public void KillShareShrinksWithTheEvacuation ()
		{
			Play play = Level ("scene-sf").Do ("tap ship", "tap building-1");
			// The first kill starts the timer at the full population: a quarter of 815 358.
			int first = Kills ();
			Assert.Equal (203840, first);

			// The evacuation empties the city at twice the timer's pace: about half is left after 7.5 s.
			play.Do ("wait 7.5", "tap building-2");
			int second = Kills () - first;
			Assert.InRange (second, first * 45 / 100, first * 55 / 100);

			play.Do ("wait 8", "tap building-3");
			Assert.Equal (first + second, Kills ());
		}

		[Fact]
		public void StarsComeAtTheThresholdsAndAStarOpensTheNextCity ()
		{
			new Play ();
			LevelData first = LEVELS.getLevelData (LEVELS.ID_BFUCK);
			LevelData second = LEVELS.getLevelData (LEVELS.ID_SOCHI);
			// 60%, 75% and all of the population times 0.93.
			Assert.Equal (new[] { 6888, 8610, 11480 }, LEVELS.getStarsSinners (first));
			Assert.Equal (0, LEVELS.getStars (first, 6887));
			Assert.Equal (1, LEVELS.getStars (first, 6888));
			Assert.Equal (2, LEVELS.getStars (first, 8610));
			Assert.Equal (3, LEVELS.getStars (first, 11480));

			ACCOUNT.AddResults (first.id, 6887);
			Assert.False (LEVELS.levelAvailable (second));
			Assert.Same (first, LEVELS.getAvailableLevel ());
			ACCOUNT.AddResults (first.id, 6888);
			Assert.True (LEVELS.levelAvailable (second));
			Assert.Same (second, LEVELS.getAvailableLevel ());
			// A worse replay keeps the best.
			ACCOUNT.AddResults (first.id, 100);
			Assert.Equal (1, ACCOUNT.GetStars (first.id));
			Assert.Equal (6888, ACCOUNT.GetCollected (first.id));
		}

		[Fact]
		public void AwardPaysOnlyTheShareAboveThePreviousBest ()
		{
			new Play ();
			// The second city's award is 20 coins: a third of it per star, rounded down, and all of it at three.
			Assert.Equal (6, ACCOUNT.GetAward (LEVELS.ID_SOCHI, 1).money.ingame);
			ACCOUNT.AddResults (LEVELS.ID_SOCHI, 1, 210000);
			Assert.Equal (7, ACCOUNT.GetAward (LEVELS.ID_SOCHI, 2).money.ingame);
			Assert.Equal (14, ACCOUNT.GetAward (LEVELS.ID_SOCHI, 3).money.ingame);
			// No new best: a ninth of it per star.
			Assert.Equal (2, ACCOUNT.GetAward (LEVELS.ID_SOCHI, 1).money.ingame);
		}
	}
}
