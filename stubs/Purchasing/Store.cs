// Stands in for the store SDK (in-app billing, namespace UnityEngine.Purchasing): a small billing
// stand-in that the game's own IAP class opens and asks. It answers unpaid: every purchase and
// every restore fails, unless a test's own call has set Store.Pays.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class Store
	{
		/// <summary>
		/// For tests only: while true the store takes payment. Off by default; internal, so that only
		/// the test assembly, named as a friend in Stubs.csproj, can set it.
		/// </summary>
		internal static bool Pays = false;

		private static Dictionary<string, string> prices;

		/// <summary>
		/// Opens the store with its products and their price texts; it is ready from then on.
		/// </summary>
		public static void Open(Dictionary<string, string> productPrices)
		{
			prices = new Dictionary<string, string>(productPrices);
		}

		public static bool IsOpen()
		{
			return prices != null;
		}

		/// <summary>
		/// The product's price text, or null for a product the store does not sell.
		/// </summary>
		public static string GetPrice(string productId)
		{
			string price;
			if (prices != null && productId != null && prices.TryGetValue(productId, out price))
				return price;
			return null;
		}

		/// <summary>
		/// True when the product was paid for.
		/// </summary>
		public static bool Purchase(string productId)
		{
			return answer("purchase", productId);
		}

		/// <summary>
		/// True when the product's purchase was restored.
		/// </summary>
		public static bool Restore(string productId)
		{
			return answer("restore", productId);
		}

		private static bool answer(string request, string productId)
		{
			bool paid = Pays && GetPrice(productId) != null;
			Debug.Log("Store: " + request + " " + productId + ": " + (paid ? "paid" : "unpaid"));
			return paid;
		}
	}
}
