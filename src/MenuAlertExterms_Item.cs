/*
 * Fills one list entry for an exterm from its id, setting the optional skin image, localized title
 * and description. Taps are reported back with that id through the callback given to Set, so Set
 * must run first for a tap to carry an id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuAlertExterms_Item : MonoBehaviour
{
	public Image pic;
	public Text textTitle;
	public Text textAbout;

	private string exterm_id;
	private Action<string> onTap;


	/// <summary>
	/// Each UI field is optional and a null one is skipped. The title and description use the
	/// localization keys exterm_id and exterm_id + "-about".
	/// </summary>
	public void Set(string exterm_id, Action<string> onTap)
	{
		if (pic != null)
		{
			this.pic.sprite = EXTERMS.GetSkin(exterm_id);
		}
		
		if (textTitle != null)
		{
			this.textTitle.text = RecordLocalization.getStringLoc(exterm_id).getString();
		}

		if (this.textAbout != null)
		{
			this.textAbout.text = RecordLocalization.getStringLoc(exterm_id + "-about").getString();
		}

		this.onTap = onTap;
		this.exterm_id = exterm_id;
	}

	public string GetExtermId() { return exterm_id; }

	public void OnTap() 
	{
		// A tap before Set, or with a null callback, does nothing.
		if (onTap != null)
			onTap(exterm_id);
	}
}
