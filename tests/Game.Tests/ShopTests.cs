/*
 * Tests the weapon shop and the coin store from the map, and the use of exterms inside a level.
 * Each test starts a fresh Play session and may mark the first levels destroyed with
 * Play.Destroyed. It also adds coins or weapons to ACCOUNT before the scene starts. It then drives
 * taps and clicks and checks the outcome both on screen and in ACCOUNT. Store.Pays is false in
 * every new session and decides whether a store purchase goes through, so a test sets it to true
 * only when it checks the paid path.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		/// <summary>The map with the first levels destroyed (the shop panel needs three; four leave no award due).</summary>
		static Play Map (int destroyed, int coins)
		{
			Play play = new Play ();
			Play.Destroyed (destroyed);
			// Coins go in before the scene starts so the map reads them as it loads.
			ACCOUNT.AddMoneyIngame (coins);
			play.Start ("scene");
			play.Do ("wait 1.5");
			return play;
		}

		static string Text (string menu, string child)
		{
			// Reads the UI Text at a path under a menu; a hidden path throws a null reference.
			return Play.Find (menu + "/" + child).GetComponent<Text> ().text;
		}

		[Fact]
		public void ShopPanelOpensBuyAndBuysWithCoins ()
		{
			// 250 coins with no quake owned; the slot shows 0.
			Play play = Map (4, 250);
			Assert.Equal ("0", Play.Shown ("quake/count"));
			play.Do ("tap quake");

			Assert.True (Play.Find ("MENU-BUY").activeInHierarchy);
			Assert.Equal (RecordLocalization.getStringLoc ("ID_EXTERMS_QUAKE").getString (), Text ("MENU-BUY", "text-title"));
			Assert.Equal ("pic-quake", Play.Find ("MENU-BUY").transform.Find ("pic").GetComponent<Image> ().sprite.name.Split ('/') [1]);
			play.Do ("click button-plus");
			Assert.Equal ("2", Text ("MENU-BUY", "text-count"));
			// Worked: two quakes cost 200, so 100 each; the cost is black because 250 covers it.
			Assert.Equal ("200", Text ("MENU-BUY", "text-cost"));
			Assert.Equal (Color.black, Play.Find ("MENU-BUY").transform.Find ("text-cost").GetComponent<Text> ().color);
			play.Do ("click button-buy", "wait 1");

			Assert.Equal (2, ACCOUNT.GetWeaponCount ("ID_EXTERMS_QUAKE"));
			// 250 - 200 leaves 50, the buy menu closes and the slot count shows 2.
			Assert.Equal (50, ACCOUNT.GetMoney ().ingame);
			Assert.Null (Play.Find ("MENU-BUY"));
			Assert.Equal ("2", Play.Shown ("quake/count"));
			ACCOUNT.Reset ();
			// The bought count is still 2 after ACCOUNT.Reset.
			Assert.Equal (2, ACCOUNT.GetWeaponCount ("ID_EXTERMS_QUAKE"));
		}

		[Fact]
		public void TooFewCoinsOpenTheStoreAndComeBack ()
		{
			Play play = Map (4, 50);
			// Minus at a count of 1 keeps 1.
			play.Do ("tap bang", "click button-minus");
			Assert.Equal ("1", Text ("MENU-BUY", "text-count"));
			// The cost is red because 50 coins do not cover one bang.
			Assert.Equal (Color.red, Play.Find ("MENU-BUY").transform.Find ("text-cost").GetComponent<Text> ().color);
			play.Do ("click button-buy", "wait 1");

			Assert.Null (Play.Find ("MENU-BUY"));
			// Short of coins, buy opens the coin store and leaves both coins and weapons
			// unchanged.
			Assert.True (Play.Find ("MENU-IAP").activeInHierarchy);
			Assert.Equal (50, ACCOUNT.GetMoney ().ingame);
			Assert.Equal (0, ACCOUNT.GetWeaponCount ("ID_EXTERMS_BANG"));
			play.Do ("tap button-close", "wait 1");
			Assert.Null (Play.Find ("MENU-IAP"));
			// Closing the store goes back to the buy menu it came from.
			Assert.True (Play.Find ("MENU-BUY").activeInHierarchy);
		}
	
		[Fact]
		public void WatchingAnAdGivesOneExterm ()
		{
			Play play = new Play ().Start ("boot");
			// The levels are marked after boot starts but before btnStart leads on to the map.
			Play.Destroyed (4);
			play.Do ("click btnStart", "wait 8", "tap arrow", "wait 1", "tap asteroid", "click button-ad");

			// Watching the ad adds exactly one asteroid.
			Assert.Equal (1, ACCOUNT.GetWeaponCount ("ID_EXTERMS_ASTEROID"));
			Assert.Contains ("[Log]  Str  :  3", play.Log);
		}

		[Fact]
		public void CoinStoreFailsUnpaidAndCreditsWhenPaid ()
		{
			Play play = Map (4, 0);
			play.Do ("tap bang", "click button-buy", "wait 1");
			// The first coin pack is 1000 coins.
			Assert.Equal ("1000", Text ("MENU-IAP", "button-iap-1/text-count"));
			Assert.EndsWith (" $2.99", Text ("MENU-IAP", "button-iap-2/text-cost"));
			play.Do ("click button-iap-1", "wait 1");
			Assert.True (Play.Find ("MENU-ALERT").activeInHierarchy);
			// Unpaid, the purchase shows an alert and adds no coins.
			Assert.Equal (0, ACCOUNT.GetMoney ().ingame);

			// The store is reached the same way again before payment is switched on.
			play.Do ("tap button-close", "wait 1", "tap bang", "click button-buy", "wait 1");
			Store.Pays = true;
			play.Do ("click button-iap-1", "wait 1");
			Assert.Equal (1000, ACCOUNT.GetMoney ().ingame);
			// Paid, the 1000 coins reach both the account and the money display.
			Assert.Equal ("1000", Text ("MENU-MESSAGE", "money-display/text-ingame"));
		}

		[Fact]
		public void NoAdsFailsUnpaidAndMakesTheAccountFullWhenPaid ()
		{
			Play play = Map (0, 0);
			play.Do ("tap settings", "tap button-iap", "wait 2");
			MenuAlert alert = Play.Find ("MENU-ALERT").GetComponent<MenuAlert> ();
			Assert.Equal ("错误！", alert.textTitle.text);
			Assert.Equal ("获取失败！", alert.textMessage.text);
			// With Store.Pays false, buying no-ads shows the error alert and leaves the account
			// not full.
			Assert.False (ACCOUNT.IsFull ());

			Store.Pays = true;
			play.Do ("tap MENU-ALERT/button-close", "wait 1", "tap settings", "tap button-restore-iap", "wait 2");
			// Restoring with payment on makes the account full, hides the banner and removes
			// banner-set.
			Assert.True (ACCOUNT.IsFull ());
			Assert.False (BANNER.IsVisible ());
			Assert.Null (Play.Find ("banner-set"));
		}

		[Fact]
		public void WeaponCountsAddAndTheLastUseRemovesIt ()
		{
			// The session is built only for its fresh account and data folder.
			new Play ();
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", 2);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", -1);
			Assert.Equal (1, ACCOUNT.GetWeaponCount ("ID_EXTERMS_BANG"));
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", -1);
			Assert.Equal (0, ACCOUNT.GetWeaponCount ("ID_EXTERMS_BANG"));
			// A count that reaches zero removes the weapon entry, so GetWeapon returns null.
			Assert.Null (ACCOUNT.GetWeapon ("ID_EXTERMS_BANG"));
		}
	
		/// <summary>A level after four destroyed cities, as the player meets it once the shade has lifted.</summary>
		static Play Level (int bang, int quake, int asteroid)
		{
			Play play = new Play ();
			Play.Destroyed (4);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_BANG", bang);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_QUAKE", quake);
			ACCOUNT.AddWeaponCount ("ID_EXTERMS_ASTEROID", asteroid);
			// Starts the fifth level in play order with the given exterm counts.
			return play.Start (LEVELS.GetLevelDataSet () [4].scene).Do ("wait 1.1");
		}

		[Theory]
		[InlineData ("bang", "ID_EXTERMS_BANG", "EXTERM-BANG")]
		[InlineData ("quake", "ID_EXTERMS_QUAKE", "EXTERM-QUAKE")]
		[InlineData ("asteroid", "ID_EXTERMS_ASTEROID", "EXTERM-ASTEROID")]
		public void ExtermInALevelDestroysBuildings (string slot, string id, string exterm)
		{
			Play play = Level (2, 2, 2);
			// Buildings carry the ITEM tag; their count before the strike is kept for comparison.
			int buildings = GameObject.FindGameObjectsWithTag ("ITEM").Length;
			Assert.Equal ("2", Play.Shown (slot + "/count"));
			play.Do ("tap " + slot);

			// Tapping a slot spawns its exterm, uses one of the two, and the slot shows the new
			// count.
			Assert.NotNull (Play.Find (exterm + "(Clone)"));
			Assert.Equal (1, ACCOUNT.GetWeaponCount (id));
			Assert.Equal ("1", Play.Shown (slot + "/count"));
			play.Do ("wait 12");
			Assert.Null (Play.Find (exterm + "(Clone)"));
			// After 12 s the exterm is gone and fewer buildings remain.
			Assert.True (GameObject.FindGameObjectsWithTag ("ITEM").Length < buildings);
		}

		[Fact]
		public void AlertListsMissingExtermsAndARowOpensBuy ()
		{
			Play play = Level (1, 0, 0);
			GameObject alert = Play.Find ("MENU-ALERT-EXTERMS(Clone)");
			Assert.True (alert.activeInHierarchy);
			// Only bang is owned, so the alert lists two rows, one for each exterm missing.
			Assert.Equal (2, alert.GetComponentsInChildren<MenuAlertExterms_Item> ().Length);
			play.Do ("click item(Clone)", "wait 1");

			Assert.False (alert.activeInHierarchy);
			// The row the click reaches is the asteroid's, and it opens the buy menu for that
			// exterm.
			Assert.Equal (RecordLocalization.getStringLoc ("ID_EXTERMS_ASTEROID").getString (), Text ("MENU-BUY", "text-title"));
		}
	}
}
