/*
 * Reward window that shows how many of each of three exterms the player was awarded. It closes on
 * the close button or the background, and closing through OnClose also plays a rewarded video when
 * BANNER reports one is available.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MenuAward : Menu
{
	public List<MenuAward_Item> items;

	void Awake() 
	{
		setButton( "button-close", MSG_CLOSE );
		setButton( "bg", MSG_CLOSE );
		
		var idList = new List<string>(){ "ID_EXTERMS_BANG", "ID_EXTERMS_QUAKE", "ID_EXTERMS_ASTEROID" };
		// Only as many slots are filled as both lists allow. With two items the third id is
		// skipped, and with five items the last two stay unset.
		for (int i = 0; i < Mathf.Min(items.Count, idList.Count); i++)
		{
			items[i].Set(idList[i], EXTERMS.GetAwardCount(idList[i]));
		}

		Activate();
	}

	public void OnClose() {
		
		Close();

		if (BANNER.HasRewardedVideo())
			BANNER.ShowRewardedVideo(null);
	}

	protected override void CatchMessage( string message ) 
	{
		if ( message == MSG_CLOSE ) Close(); 
	}
}
