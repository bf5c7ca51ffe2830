/*
 * Store button for one product. Init records the product id and callback and shows the coins the
 * product grants and its store price; OnTap passes the id to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuIAP_Button : MonoBehaviour
{
	public Text textCount;
	public Text textCost;

	private string product_id;
	private Action<string> onTap;


	public void Init(string product_id, Action<string> onTap)
	{
		this.product_id = product_id;
		this.onTap = onTap;
		this.textCount.text = IAP.GetMoney(product_id).ingame.ToString();
		this.textCost.text = RecordLocalization.getStringLoc("txt_for").getString() + " " + IAP.GetProductPrice(product_id);
	}

	public void OnTap() 
	{
		// Does nothing before Init or when the callback is null.
		if (onTap != null)
			onTap(product_id);
	}
}
