/*
 * Tests of the orbital station: which station the account holds, how its collection builds up, and
 * how repairs and upgrades are made in the station menu. Each test sets up ACCOUNT before starting
 * the "scene" scene, then drives frames and taps through Play and checks the account, the menus
 * and the log. Ago turns hours back from now into file-time values. Station and Backdate change
 * the saved collection date by rewriting the encrypted account file, which they save first, and
 * then reset ACCOUNT. Shots reads back what BotOrbital logged for each shot.
 */
using System;
using System.Linq;
using RalriNia;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OrbitalTests
	{
		/// <summary>
		/// An hour in file-time ticks of 100 ns: 3 600 s × 10 000 000 ticks a second; Hour / 60 is
		/// one minute.
		/// </summary>
		const long Hour = 3600L * 10000000L;
		/// <summary>
		/// Full path to the orbital menu's ABOUT panel, so its button-coins can be tapped by that
		/// path alone.
		/// </summary>
		const string About = "Root/SCENE/Main Camera/CONTAINER 2D/MENU-ORBITAL/ABOUT/";

		[Fact]
		public void FirstStationComesWithTheCityStar ()
		{
			Play play = new Play ();
			ACCOUNT.AddResults (LEVELS.ID_MURMANSK, 1, 300000);
			play.Start ("scene");
			play.Runner.Frames (2);

			Assert.Null (Play.Find ("SATELLITE"));
			Assert.Equal ("ID_ORBITAL_1", ACCOUNT.GetOrbitalId ());
			GameObject button = Play.Find ("orbital");
			Assert.True (button.GetComponent<Collider> ().enabled);
			Assert.Null (button.GetComponent<ObjectScale> ());
			// A repair falls due: the button pulses until it is tapped.
			ACCOUNT.SetOrbitalLastRepairDate (Ago (97));
			play.Runner.Frames (1);
			Assert.True (button.GetComponent<ObjectScale> ().loop);
			play.Do ("wait 1", "tap orbital", "wait 1");
			Assert.False (button.GetComponent<ObjectScale> ().loop);
			Assert.Equal ("Satellite", Shown ("MENU-ORBITAL", "ABOUT/text-name"));
		}

		[Fact]
		public void SceneStartCreditsTheOfflineCollection ()
		{
			Play play = new Play ();
			ACCOUNT.AddOrbitalCollected (1L << 30);
			// Repaired 2 h ago and last collected 1 h ago: one hour offline, 3 600 s × 10 = 36
			// 000. The 10 of slack covers the frames that run after the start.
			Station ("ID_ORBITAL_1", Ago (2), Ago (1));
			play.Start ("scene");
			play.Runner.Frames (2);

			// An hour at 10 a second, added in full to a total past the range float holds exactly.
			Assert.InRange (ACCOUNT.GetTotalCollected () - (1L << 30), 36000, 36010);
			Assert.Equal (Tools.longToString (ACCOUNT.GetTotalCollected ()), Play.Find ("COUNTER-SINNERS(Clone)").GetComponentInChildren<TextMesh> ().text);
		}

		[Fact]
		public void MenuRepairsTheStationOrSendsForCoins ()
		{
			Play play = new Play ();
			// Repaired 100 h ago with no coins in the account, so the menu shows the 5-coin alert
			// in place of button-repare.
			Station ("ID_ORBITAL_1", Ago (100), Ago (1));
			play.Start ("scene");
			play.Do ("wait 1", "tap orbital", "wait 1");
			Assert.Equal ("FOR REPARE NOT ENOUGH\n5 coins", Shown ("MENU-ORBITAL", "ABOUT/text-alert"));
			Assert.Null (Play.Find ("button-repare"));

			play.Do ("tap " + About + "button-coins", "wait 1");
			Assert.Null (Play.Find ("MENU-ORBITAL"));
			Assert.NotNull (Play.Find ("MENU-IAP"));
			ACCOUNT.AddMoneyIngame (5);
			play.Do ("tap button-close", "wait 1");
			Assert.Equal ("repare cost\n5 coins", Shown ("MENU-ORBITAL", "ABOUT/text-cost"));

			play.Do ("tap button-repare", "wait 1");
			Assert.Equal (0, ACCOUNT.GetMoney ().ingame);
			// A repair resets the time left to 96 hours, which must match to within one minute
			// either way.
			Assert.InRange (ACCOUNT.GetOrbitalLastRepairDT (), 96 * Hour - Hour / 60, 96 * Hour + Hour / 60);
			Assert.Equal ("required repare at\n96 h. ", Shown ("MENU-ORBITAL", "ABOUT/text-repare"));
		}

		[Fact]
		public void MenuUpgradesToTheNextStation ()
		{
			Play play = new Play ();
			// A star in the city named as the upgrade's requirement (see
			// ExtraMenuSellsTheNextStationWithoutItsCity) lets ID_ORBITAL_1 upgrade, so the button
			// pulses.
			ACCOUNT.AddResults (LEVELS.ID_PEARL, 1, 400000);
			Station ("ID_ORBITAL_1", Ago (1), Ago (1));
			play.Start ("scene");
			play.Do ("wait 1");
			Assert.True (Play.Find ("orbital").GetComponent<ObjectScale> ().loop);
			play.Do ("tap orbital", "wait 1");
			Assert.Equal ("War Station", Shown ("MENU-ORBITAL", "ABOUT-GRADE/text-name"));
			Assert.Equal ("upgrade cost:\n0 coins", Shown ("MENU-ORBITAL", "ABOUT-GRADE/text-cost"));

			play.Do ("tap button-upgrade", "wait 1");
			Assert.Equal ("ID_ORBITAL_2", ACCOUNT.GetOrbitalId ());
			Assert.Equal ("SATELLITE-2(Clone)", Play.Find ("SATELLITE").transform.GetChild (0).name);
			Assert.Equal ("War Station", Shown ("MENU-ORBITAL", "ABOUT/text-name"));
			Assert.Null (Play.Find ("ABOUT-GRADE"));
		}

		[Fact]
		public void ExtraMenuSellsTheNextStationWithoutItsCity ()
		{
			Play play = new Play ();
			Station ("ID_ORBITAL_1", Ago (1), Ago (1));
			play.Start ("scene");
			play.Do ("wait 1", "tap orbital", "wait 1");
			string city = LEVELS.getLevelData (LEVELS.ID_PEARL).cityName.getString ();
			Assert.Equal ("required for upgrade:\ncity: " + city + "\n", Shown ("MENU-ORBITAL", "ABOUT/text-require"));
			Assert.Null (Play.Find ("ABOUT-GRADE"));

			play.Do ("tap button-extra", "wait 1");
			Assert.Equal ("War Station", Shown ("MENU-ORBITAL-EXTRA", "ABOUT-GRADE/text-name"));
			play.Do ("tap button-upgrade", "wait 1");
			Assert.Equal ("ID_ORBITAL_2", ACCOUNT.GetOrbitalId ());
			Assert.Equal ("SATELLITE-2(Clone)", Play.Find ("SATELLITE").transform.GetChild (0).name);
			Assert.Null (Play.Find ("MENU-ORBITAL-EXTRA"));
			Assert.Equal ("War Station", Shown ("MENU-ORBITAL", "ABOUT/text-name"));
		}

		[Fact]
		public void SatelliteFiresAndShowsWhatItCollects ()
		{
			Play play = new Play ();
			Station ("ID_ORBITAL_2", Ago (0), Ago (0));
			play.Start ("scene");
			play.Runner.Frames (2);
			Transform skin = Play.Find ("SATELLITE").transform.GetChild (0);
			Assert.Equal ("SATELLITE-2(Clone)", skin.name);
			// Counts the children named "gun" that carry a BEAM(Clone); the second station has two
			// of them.
			Assert.Equal (2, Enumerable.Range (0, skin.childCount).Count (i => skin.GetChild (i).name == "gun" && skin.GetChild (i).Find ("BEAM(Clone)") != null));

			long before = ACCOUNT.GetTotalCollected ();
			// Moving the collection date back an hour makes the next shot carry 3 600 × 25 = 90
			// 000. Up to 100 more covers the frames of the wait.
			Backdate (1);
			play.Do ("wait 2");
			// The shot after the hour shows its 25 a second, and the counter the new total.
			long shown = Shots (play).Max ();
			Assert.InRange (shown, 90000, 90100);
			Assert.InRange (ACCOUNT.GetTotalCollected () - before, shown, shown + 100);
			Assert.Equal (Tools.longToString (ACCOUNT.GetTotalCollected ()), Play.Find ("COUNTER-SINNERS(Clone)").GetComponentInChildren<TextMesh> ().text);

			// Past the 72-hour deadline the beams stop.
			ACCOUNT.SetOrbitalLastRepairDate (Ago (73));
			play.Do ("wait 1");
			// Takes the shot count once the beams have stopped, then checks that three more
			// seconds add none.
			int shots = Shots (play).Count ();
			play.Do ("wait 3");
			Assert.Equal (shots, Shots (play).Count ());
		}

		[Fact]
		public void CollectionStopsAtTheRepairDeadline ()
		{
			Play play = new Play ();
			long repaired = Ago (100);
			// Repaired and collected 100 h ago. Collection counts only up to the 96-hour deadline:
			// 96 × 3 600 × 10 = 3 456 000.
			Station ("ID_ORBITAL_1", repaired, repaired);
			play.Start ("scene");
			play.Do ("wait 3");
			// The 96 hours up to the deadline at 10 a second, to the mutant; nothing after it.
			Assert.Equal (96 * 3600 * 10L, ACCOUNT.GetTotalCollected ());
			Assert.Empty (Shots (play));

			// A repair (as the menu's) moves the deadline and the satellite fires again.
			ACCOUNT.SetOrbitalLastRepairDate ();
			play.Do ("wait 3");
			Assert.NotEmpty (Shots (play));
		}

		[Fact]
		public void MenuListsTheMutantsTheUpgradeLacks ()
		{
			Play play = new Play ();
			// 34 000 000 collected, which is still short of the mutants that the upgrade from the
			// fourth station needs.
			ACCOUNT.AddOrbitalCollected (34000000);
			Station ("ID_ORBITAL_4", Ago (100), Ago (50));
			play.Start ("scene");
			play.Do ("wait 1", "tap orbital", "wait 1");
			Assert.Equal ("required for upgrade:\nmutants: 1 000 000 \nstars: 39\n", Shown ("MENU-ORBITAL", "ABOUT/text-require"));
			Assert.Null (Play.Find ("ABOUT-GRADE"));
		}

		static long Ago (double hours)
		{
			// UTC now minus the hours, as a file time; Ago (0) is now and fractions of an hour are
			// allowed.
			return DateTime.UtcNow.AddHours (-hours).ToFileTimeUtc ();
		}

		/// <summary>
		/// Gives the account a station repaired and last collected at the dates given. ACCOUNT sets the
		/// collection date only to now, so the earlier one is written into the account's file, as a
		/// game closed since then left it.
		/// </summary>
		static void Station (string id, long repaired, long collected)
		{
			// The id and repair date go through ACCOUNT and are saved first, so the record that
			// SetCollectedDate loads already holds them.
			ACCOUNT.SetOrbitalId (id);
			ACCOUNT.SetOrbitalLastRepairDate (repaired);
			ACCOUNT.Save ();
			SetCollectedDate (collected);
		}

		/// <summary>The last collection moves back by the hours given, as if they had passed.</summary>
		static void Backdate (double hours)
		{
			ACCOUNT.Save ();
			SetCollectedDate (Ago (hours));
		}

		static void SetCollectedDate (long date)
		{
			// Loads the account's saved record, changes only orbitalCollectedDate, and writes the
			// whole record back before ACCOUNT.Reset.
			RecordAccount record = (RecordAccount)XMLStoreClass.LoadFromEncrypted (typeof(RecordAccount), "account.save");
			record.orbitalCollectedDate = date;
			XMLStoreClass.SaveToEncrypted (record, "account.save");
			ACCOUNT.Reset ();
		}

		/// <summary>The "+N" of each satellite shot, as BotOrbital logs it.</summary>
		static System.Collections.Generic.IEnumerable<long> Shots (Play play)
		{
			// The prefix "[Error] BotOrbital.cs:=> " is 25 characters, so "[Error]
			// BotOrbital.cs:=> 90042" yields 90042. A matching line with anything else after the
			// prefix makes long.Parse throw.
			return play.Log.Where (l => l.StartsWith ("[Error] BotOrbital.cs:=> ")).Select (l => long.Parse (l.Substring (25)));
		}

		static string Shown (string menu, string path)
		{
			// Reads the text that ObjectText holds, looking path up under the named menu. When
			// path is not there, Transform.Find returns null and the GetComponent call throws.
			return Play.Find (menu).transform.Find (path).GetComponent<ObjectText> ().getText ();
		}
	}
}
