/*
 * Purchase dialog for one exterm. Init loads the item, the player picks a quantity with plus and
 * minus, and OnBuy either pays in coins and adds the items or opens the coin store when money is
 * short. Total cost and its color are refreshed through UpdateCount after every change and on each
 * activation. The completion callback passed to Init reaches onKillAction when the dialog closes
 * via OnClose.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class MenuBuy : Menu
{
	private const string MSG_BUY = "MSG_BUY";

	public Color colorCountDefault = Color.black;
	public Color colorCountNotEnough = Color.red;


	public Image pic;
	public Text textTitle;
	public Text textAbout;

	public Text textCount;
	public Image iconCurrency;
	public Text textCost;

	
	static StringLocalized strTotal = new StringLocalized() { en = "total cost: " 			, ru = "цена: "};	// localized
	static StringLocalized strAvail = new StringLocalized() { en = "available: " 			, ru = "доступно: "};	// localized
	static StringLocalized strAlertIAP = new StringLocalized() { en = "THERE ARE NO % COINS!\nBUY COINS!" , ru = "НЕ ХВАТАЕТ % МОНЕТ!\nКУПИТЕ ВАЛЮТУ!"};
	static StringLocalized strIAPFail = new StringLocalized() { en = "PURCHASE FAILED!\nTRY AGAIN!!" , ru = "ПОКУПКА НЕ УДАЛАСЬ!\nПОПРОБУЙТЕ ЕЩЁ РАЗ!"};

	
	private int count = 1;
	private ExtermData exterm;
	private GameObject objAlert;
	private GameObject buttonIAP1, buttonIAP3;

	private Action onComplete;



//	-------------------------------------------------------------

	
	private static MenuBuy instance_;
	/// <summary>
	/// Returns the MenuBuy found in the scene, or creates a new GameObject carrying one if none
	/// exists, and caches it for later calls.
	/// </summary>
	public static MenuBuy Instance 
	{ 
		get 
		{  
			if ( instance_ == null )
			{
				instance_ = FindObjectOfType(typeof(MenuBuy)) as MenuBuy;
				if ( instance_ == null )
				{
					instance_ = new GameObject("Singleton of MenuBuy", typeof(MenuBuy)).GetComponent<MenuBuy>();
				}
			}
			
			return instance_;
		} 
	}

	


//-------------------------------------------------------------	


	public void Init(ExtermData exterm, Action onComplete)
	{
		// Must run before buying, because GetCost and OnBuy read exterm. The callback is kept
		// until OnClose hands it over.
		this.exterm = exterm;
		this.onComplete = onComplete;

		pic.sprite = EXTERMS.GetSkin(exterm);
		textTitle.text = RecordLocalization.getStringLoc(exterm.id).getString();
		textAbout.text = RecordLocalization.getStringLoc(exterm.id + "-about").getString();

		UpdateCount();
	}

	protected override void OnActivate()
	{
		UpdateCount();
	}

	public void OnPlus() 
	{
		count++;
		UpdateCount();
	}

	public void OnMinus() 
	{
		// Count never drops below 1: pressing minus at 1 keeps it at 1.
		count = Mathf.Max(1, count - 1);
		UpdateCount();
	}

	public void OnBuy() 
	{
		int cost = GetCost();
		// Example: 3 items at cost 50 need 150 coins. With 150 or more the purchase goes through;
		// otherwise the coin store opens and this dialog closes.
		if (ACCOUNT.GetMoney().ingame >= cost)
		{
			ACCOUNT.AddWeaponCount(exterm.id, count);
			Debug.LogError("ExterID=> " + exterm.id);
			var m = new Money(); m.ingame = cost;
			Debug.LogError("MoneyInGame=> " + cost);
			ACCOUNT.DecMoney(m);
			ACCOUNT.Save();
			// The update message is sent after saving, so receivers see the new item count and
			// balance.
			SendMessage(PanelExterms.MESSAGE_UPDATE);
			OnClose();
		}
		else
		{
			OpenIAP();
			Close();
		}
	}

	public void OnBuyMe()
	{
		SendMessage(PanelExterms.MESSAGE_UPDATE);
		// Each of the three known exterm ids maps to its own ad panel argument, "1" to "3", and
		// the panel opens only when IsAdvCallBack returns 1. Other ids get only the update
		// message.
		if (exterm.id == "ID_EXTERMS_BANG")
		{
			if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
			{
				Debug.LogError("ID_EXTERMS_BANG => 1");
				SingletonNoMono<SystemCaller>.Instance.ShowADPanel("1");
			}
		}

		if (exterm.id == "ID_EXTERMS_QUAKE")
		{
			if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
			{
				Debug.LogError("ID_EXTERMS_QUAKE => 2");
				SingletonNoMono<SystemCaller>.Instance.ShowADPanel("2");
			}
		}

		if (exterm.id == "ID_EXTERMS_ASTEROID")
		{
			if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
			{
				Debug.LogError("ID_EXTERMS_ASTEROID => 3");
				SingletonNoMono<SystemCaller>.Instance.ShowADPanel("3");
			}
		}
	}

	/// <summary>
	/// Sends the update message on every physics step while this component is enabled.
	/// </summary>
	private void FixedUpdate()
	{
		SendMessage(PanelExterms.MESSAGE_UPDATE);
	}


	public void ADDress(string str)
	{
		Debug.LogError("广告下发！！！");
		// Adds one item of the given id and saves, without touching money.
		ACCOUNT.AddWeaponCount(str, 1);
		ACCOUNT.Save();
		
		
	}


	private void OpenIAP()
	{
		// Example: a cost of 150 with 40 coins gives 110 coins_required, which the store shows.
		int coins_required = this.GetCost() - ACCOUNT.GetMoney().ingame;

		var iapMenu = OpenMenu("MENU-IAP").GetComponent<MenuIAP>();
		iapMenu.transform.SetParent(transform.parent);
		// When the store menu is killed, this dialog's Activate runs, so OnActivate recomputes the
		// cost color against the new balance.
		iapMenu.onKillAction = Activate;
		iapMenu.Activate(coins_required);

	}

	private int GetCost()
	{
		// With no exterm set yet the cost is 0, so UpdateCount shows 0 before Init.
		if (exterm == null)
		{
			return 0;
		}

		return count * exterm.cost;
	}

	private void UpdateCount()
	{
		int cost = GetCost();

		// The warning color is used only when the balance is below the cost. An equal balance
		// counts as enough, matching the check in OnBuy.
		Color color = ACCOUNT.GetMoney().ingame < cost ? colorCountNotEnough : colorCountDefault;

		textCost.text = cost.ToString();
		textCost.color = color;
		
		textCount.text = count.ToString();
	}

	public override void OnClose() 
	{
		// The Init callback is moved into onKillAction and cleared, so it is handed to the close
		// path only once, even if OnClose runs again.
		onKillAction = onComplete;
		onComplete = null;
		Close();
	}
}
