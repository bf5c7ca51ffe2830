/*
 * Coin store menu. Two buttons start purchases of two products, the balance is recorded before
 * each purchase, and IAP result messages arriving through CatchMessage_This lead to a success or a
 * failure dialog. Either dialog takes over this menu's onKillAction and onKillUnhide before this
 * menu closes. Activate with a coin count replaces the default description with how many coins are
 * missing.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class MenuIAP : Menu 
{
	public Text textMessage;

	public MenuIAP_Button buttonIAP1;
	public MenuIAP_Button buttonIAP2;


	private Money moneyBefore;

	private static StringLocalized strIAPFail 		= new StringLocalized() { en = "PURCHASE FAILED!\nTRY AGAIN!!" , ru = "ПОКУПКА НЕ УДАЛАСЬ!\nПОПРОБУЙТЕ ЕЩЁ РАЗ!"};


	private void Start()
	{
		// Both buttons report their product id back to PurchaseStart.
		buttonIAP1.Init("ru.daldaza.trasheath.1usd", PurchaseStart);
		buttonIAP2.Init("ru.daldaza.trasheath.3usd", PurchaseStart);
	}

	public void Activate(int coins_required)
	{
		Debug.Log("coins_required = " + coins_required);

		Activate();

		// The missing-coins text is written after the plain Activate, so it replaces the default
		// set on activation; for zero or negative counts the default stays. The '#' in the
		// localized text is replaced by the number, e.g. 110.
		if (coins_required > 0)
		{
			textMessage.text = RecordLocalization.getStringLoc("missing-coins").getString().Replace("#", coins_required.ToString());
		}
	}

	protected override void OnActivate()
	{
		textMessage.text = RecordLocalization.getStringLoc("txt_coins_about").getString();
	}

	private void PurchaseStart(string purchase_id)
	{
		Debug.Log("-- purchase " + purchase_id);

		// Recorded before purchasing, so OnSuccess can show only the coins this purchase added.
		this.moneyBefore = ACCOUNT.GetMoney();

		if (IAP.IsReady())
		{
			IAP.Purchase(purchase_id);
		}
		else
		{
			// When the store is not ready, no purchase is made and the failure path runs through
			// DarknessDown's callback.
			PUBLIC.DarknessDown(OnFail);
		}
	}


	private void OnSuccess()
	{
		Debug.Log("-- purchase complete");
		unfreeze();

		var menuMessage = OpenMenu ( "MENU-MESSAGE" ).GetComponent<MenuMessage>();
		var title = RecordLocalization.getStringLoc("TXT_CONGRATULATIONS").getString();
		var message = RecordLocalization.getStringLoc("txt_money_receive").getString();
		
		var money = ACCOUNT.GetMoney();
		// Example: 100 coins before and 600 after gives a delta of 500 ingame. Real currency is
		// compared the same way.
		var moneyDelta = new Money() { ingame = money.ingame - moneyBefore.ingame, real = money.real - moneyBefore.real };

		menuMessage.Init(title, message, moneyDelta);
		// The kill callbacks move to the message menu and are cleared here, so that menu holds
		// them rather than this one's Close.
		menuMessage.onKillAction = onKillAction;
		menuMessage.onKillUnhide = onKillUnhide;

		menuMessage.Activate();

		onKillAction = null;
		onKillUnhide = null;

		Close();
	}


	private void OnFail()
	{
		Debug.Log("-- purchase FAILED");
		setText("text-alert", strIAPFail.getString());
		unfreeze();


		var menuMessage = OpenMenu ( "MENU-ALERT" ).GetComponent<MenuAlert>();
		var title = RecordLocalization.getStringLoc("TXT_ERROR").getString();
		var message = RecordLocalization.getStringLoc("TXT_PURCHASE_FAILED").getString();
		
		menuMessage.Init(title, message);
		// Same handoff as in OnSuccess, with an alert showing the failure text.
		menuMessage.onKillAction = onKillAction;
		menuMessage.onKillUnhide = onKillUnhide;

		menuMessage.Activate();

		onKillAction = null;
		onKillUnhide = null;

		Close();
	}


	//	------------------------------------
	//	  обработка сообщений 
	//	------------------------------------
	protected override void CatchMessage_This(string message)
	{
		Debug.Log("MenuIAP --- CatchMessage: " + message);

		if (message == null)
			return;

		// Restore results are treated like purchase results, and any other message is ignored.
		if (message == "IAP_RESTORE_COMPLETE")
		{
			OnSuccess();
		}
		else if (message == "IAP_PURCHASE_COMPLETE")
		{
			OnSuccess();
		}
		else if (message == "IAP_PURCHASE_FAILED")
		{
			OnFail();
		}
		else if (message == "IAP_RESTORE_FAILED")
		{
			OnFail();
		}
	}

}
