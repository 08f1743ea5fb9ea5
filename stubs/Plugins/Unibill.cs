// Stand-in for the Unibill billing library: no store here, so every purchase fails unpaid. Only a test's own
// call of CompletePurchase raises onPurchaseComplete.
using System;
using UnityEngine;

public class Unibiller
{
	public static event Action<string> onPurchaseComplete;
	public static event Action<string> onPurchaseFailed;

	/// <summary>Asks the store, which answers unpaid.</summary>
	public static void initiatePurchase(string id)
	{
		Debug.Log("Billing: " + id + " not paid");
		if (onPurchaseFailed != null) onPurchaseFailed(id);
	}

	/// <summary>Test side: the store reports a completed purchase.</summary>
	public static void CompletePurchase(string id)
	{
		if (onPurchaseComplete != null) onPurchaseComplete(id);
	}

	/// <summary>Restores nothing: nothing was bought.</summary>
	public static void restoreTransactions()
	{
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return new PurchasableItem();
	}
}

/// <summary>An item the store has no price for.</summary>
public class PurchasableItem
{
	public string localizedPriceString { get { return ""; } }
}

namespace Unibill.Impl
{
	public class SamsungAppsBillingService
	{
		static SamsungAppsBillingService instance = new SamsungAppsBillingService();
		public bool hasList;

		public static SamsungAppsBillingService Instance()
		{
			return instance;
		}

		/// <summary>Gets nothing: there is no store.</summary>
		public void GetProductList()
		{
		}
	}
}
