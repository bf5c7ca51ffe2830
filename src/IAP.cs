using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store: two coin packs and the ad-free version. Each result goes
/// out to the menus as a message (IAP_PURCHASE_COMPLETE, IAP_PURCHASE_FAILED,
/// IAP_RESTORE_COMPLETE, IAP_RESTORE_FAILED) after the account has been given the product.
/// </summary>
public static class IAP
{
	private const string ID_1USD  = "ru.daldaza.trasheath.1usd";
	private const string ID_3USD  = "ru.daldaza.trasheath.3usd";
	private const string ID_NOADS = "ru.daldaza.trasheath.noads";

	public static void Init()
	{
		Store.Open(new Dictionary<string, string>()
		{
			{ ID_1USD,  "$0.99" },
			{ ID_3USD,  "$2.99" },
			{ ID_NOADS, "$1.99" },
		});
	}

	public static bool IsReady()
	{
		return Store.IsOpen();
	}

	/// <summary>
	/// A paid coin pack adds its coins to the account; the ad-free version makes it FULL.
	/// </summary>
	public static void Purchase(string id)
	{
		if (Store.Purchase(id))
		{
			if (id == ID_NOADS)
				setFull();
			else
				ACCOUNT.AddMoney(GetMoney(id));
			ObjBase.SendMessageDown("IAP_PURCHASE_COMPLETE");
		}
		else
		{
			ObjBase.SendMessageDown("IAP_PURCHASE_FAILED");
		}
	}

	/// <summary>
	/// Only the ad-free version is kept by the store; coins once given are not given again.
	/// </summary>
	public static void RestorePurchase(string id)
	{
		if (Store.Restore(id))
		{
			if (id == ID_NOADS)
				setFull();
			ObjBase.SendMessageDown("IAP_RESTORE_COMPLETE");
		}
		else
		{
			ObjBase.SendMessageDown("IAP_RESTORE_FAILED");
		}
	}

	private static void setFull()
	{
		ACCOUNT.SetFull();
		BANNER.Close();
	}

	/// <summary>
	/// The coins a coin pack gives; none for any other product.
	/// </summary>
	public static Money GetMoney(string id)
	{
		if (id == ID_1USD)
			return new Money() { ingame = 1000 };
		if (id == ID_3USD)
			return new Money() { ingame = 3000 };
		return new Money();
	}

	public static string GetProductPrice(string id)
	{
		return Store.GetPrice(id);
	}
}
