/*
 * Alert menu that shows a title, message and money bonus through optional UI references. It opens
 * itself in Awake with the bank bonus and closes on MSG_CLOSE.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuAlert : Menu
{
	public Text textTitle;	
	public Text textMessage;		
	public MoneyDisplay moneyBonus;
	
	/// <summary>
	/// Declaring its own Awake means Menu's button-close wiring and init hook do not run for this
	/// class.
	/// </summary>
	private void Awake()
	{
		setBankBonus();

		Activate();
	}
	
	/// <summary>
	/// Replaces the bank bonus set in Awake.
	/// </summary>
	public void Init(string title, string message, Money bonus = null)
	{
		setTitle(title);
		
		setText(message);
		
		SetBonus(bonus);
	}
	
	private void SetBonus(Money bonus)
	{
		if (moneyBonus != null)
		{
			moneyBonus.Set(bonus);
		}
	}
	
	private void setBankBonus()
	{
		SetBonus( new Money() { ingame = SCENE.getBankBonus() } );
	}
	
	public void setTitle(string title)
	{
		if (textTitle != null)
		{
			textTitle.text = title;
		}
	}
	
	public void setText(string text)
	{
		if (textMessage != null)
		{
			textMessage.text = text;
		}
	}

	// *******************************
	// message from game objs or gui
	protected override void CatchMessage(string message)
	{
		if (message == MSG_CLOSE)
		{
			Close();
		}
	}
};
