/*
 * Message dialog with a title, a text and an optional money amount. Init fills whichever fields
 * are assigned, and OnOk closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMessage : Menu
{
	public Text textTitle, textMessage;
	public MoneyDisplay moneyDisplay;

	public void Init(string title, string message, Money  money = null) 
	{ 
		if (this.moneyDisplay != null)
		{
			// A null money hides the money display, but Set is still called with that same value.
			this.moneyDisplay.gameObject.SetActive(money != null);
			this.moneyDisplay.Set(money);
		}
		

		if (this.textTitle != null)
		{
			this.textTitle.text = title;
		}

		if (this.textMessage != null)
		{
			this.textMessage.text = message;
		}

	}

	public void OnOk() { Close( ); }
}
