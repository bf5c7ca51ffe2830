/*
 * Lists the items in ids that the account does not own yet, each a copy of item_proto with a buy
 * action. Buying opens the purchase menu and closes this one. The menu shows itself only while
 * some listed item has a weapon count below 1, and it rechecks after a purchase or on
 * PanelExterms.MESSAGE_UPDATE.
 */
using UnityEngine;

using System.Collections.Generic;

public class MenuAlertExterms : Menu
{
	public MenuAlertExterms_Item item_proto;
	
	private const string MSG_THIS_CLOSE = "MESSAGE_MENUALERTEXTS_CLOSE";
	
	private List<MenuAlertExterms_Item> items;
	
	private List<string> ids;
	
	private void Awake()
	{
		Init();
		
		CheckState();
	}
	
	private void Init()
	{
		// The prototype stays hidden, and each clone goes under the same parent with unit scale.
		item_proto.gameObject.SetActive(false);
		
		items = new List<MenuAlertExterms_Item>();
		
		for (int i=0; i<ids.Count; i++)
		{
			MenuAlertExterms_Item it = GameObject.Instantiate(item_proto);
			it.Set(ids[i], OnBuy);
			
			it.gameObject.SetActive(true);
			it.transform.SetParent(item_proto.transform.parent);
			it.transform.localScale = Vector3.one;
			
			items.Add(it);
		}
	}
	
	/// <summary>
	/// Owned items are hidden, and nothing here shows them again.
	/// </summary>
	private void CheckState()
	{
		bool state = false;
		
		for (int i=0; i<items.Count; i++)
		{
			int cnt = ACCOUNT.GetWeaponCount( items[i].GetExtermId() );
			
			if (cnt < 1)
			{
				state = true;
			}
			else
			{
				items[i].gameObject.SetActive(false);
			}
		}
		
		if (state) 
		{
			Activate();
		}
	}
	
	private void OnBuy(string exterm_id)
	{
		SCENE.currScene.OpenMenuBuy(exterm_id, CheckState);
		
		Close();
	}
	
	// *******************************
	// message from game objs or gui
	protected override void CatchMessage(string message)
	{
		if (message == MSG_THIS_CLOSE)
		{
			Close();
		}
		
		if (message == PanelExterms.MESSAGE_UPDATE)
		{
			CheckState();
		}
	}

	/// <summary>
	/// ids is filled in the constructor, which runs before Awake calls Init.
	/// </summary>
	public MenuAlertExterms()
	{
		ids = new List<string>()
		{
			"ID_EXTERMS_ASTEROID",
			"ID_EXTERMS_QUAKE",
			"ID_EXTERMS_BANG"
		};
	}
};
