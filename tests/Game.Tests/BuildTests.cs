/*
 * Checks the account save through Play: values survive ACCOUNT.Reset, the save file holds no plain
 * XML, and a damaged save yields a new account. It also checks that the start scene's intro text
 * is localized and wrapped.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BuildTests
	{
		[Fact]
		public void SaveComesBackEncryptedAfterReset ()
		{
			Play play = new Play ();
			ACCOUNT.AddMoneyIngame (125);
			ACCOUNT.AddResults ("scene1", 2, 777);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_QUAKE", 3);
			// Reset reloads the account from the file, so the asserts below read what was saved.
			ACCOUNT.Reset ();

			Assert.Equal (125, ACCOUNT.GetMoney ().ingame);
			Assert.Equal (777, ACCOUNT.GetCollected ("scene1"));
			Assert.Equal (3, ACCOUNT.GetWeaponCount ("ID_EXTERMS_QUAKE"));
			// Latin1 maps every byte to one character, so the search works whatever bytes the
			// encrypted file holds.
			string file = File.ReadAllText (Path.Combine (play.DataPath, "account.save"), Encoding.Latin1);
			Assert.DoesNotContain ("RecordAccount", file);
			Assert.DoesNotContain ("<?xml", file);
		}

		[Fact]
		public void MissingOrDamagedSaveGivesNewAccount ()
		{
			Play play = new Play ();
			Assert.Equal (0, ACCOUNT.GetMoney ().ingame);
			ACCOUNT.AddMoneyIngame (50);
			string file = Path.Combine (play.DataPath, "account.save");
			byte[] bytes = File.ReadAllBytes (file);
			// XOR with 0x5A changes this byte whatever its value.
			bytes [bytes.Length - 5] ^= 0x5A;
			File.WriteAllBytes (file, bytes);
			ACCOUNT.Reset ();

			Assert.Equal (0, ACCOUNT.GetMoney ().ingame);
		}

		[Fact]
		public void StartSceneShowsLocalizedIntro ()
		{
			Play play = new Play ().Start ("start");
			play.Runner.Frames (3);

			TextMesh intro = Play.Find ("txt-intro").GetComponentInChildren<TextMesh> ();
			// Broken into lines of 40 characters.
			Assert.Equal ("地球母亲被一种危险的病毒感染了。所有城市的居民都把愤怒的变种人交出来了！清除星球\n上的感染！消灭受感染的城市！", intro.text);
		}
	}
}
