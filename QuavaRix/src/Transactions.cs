using System;
using QuavaRix.StatsSystem;

/// <summary>
/// Coin purchases, store purchases through Unibiller and redeemed offers.
/// </summary>
public class Transactions {

	public static event Action<string> onLiveTransactionComplete;
	public static event Action<string> onLiveTransactionfailed;

	// What the last part of each store sku grants.
	private static readonly string[] coinTiers = { "tier1", "tier2", "tier3", "tier4", "tier5" };
	private static readonly int[] coinTierAmounts = { 10000, 25000, 60000, 150000, 400000 };
	private static readonly string[] bikeSkus = { "kittycat", "darkknight", "hellwheels", "speedticket", "striad", "bedbug", "badger" };
	private static readonly string[] bikeIds = { "b13", "b22", "b33", "b42", "b53", "b75", "b8" };

	static Transactions () {
		Unibiller.onPurchaseComplete += purchaseComplete;
		Unibiller.onPurchaseFailed += purchaseFailed;
	}

	/// <summary>
	/// Spends the coins when the player has them; says whether it did.
	/// </summary>
	public static bool VirtualPurchase (float cost) {
		if (PlayerStatistics.getValue("User_Coins") < cost) return false;

		PlayerStatistics.updateValue("User_Coins", -cost, true);
		PlayerStatistics.updateValue("Coins_Spent", false, cost, true);
		return true;
	}

	public static void LivePurchase (string sku) {
		Unibiller.initiatePurchase(sku);
	}

	private static void purchaseComplete (string sku) {
		string item = sku.Substring(sku.LastIndexOf('.') + 1);
		int tier = Array.IndexOf(coinTiers, item);
		int bike = Array.IndexOf(bikeSkus, item);

		if (item == "doublecoins") PlayerStatistics.updateValue("IAP_Double_Coins", 2);
		else if (item == "nogas") PlayerStatistics.updateValue("IAP_No_Gas", 1);
		else if (item == "5hearts") PlayerStatistics.updateValue("User_Hearts", 5, true);
		else if (tier >= 0) PlayerStatistics.updateValue("User_Coins", coinTierAmounts[tier], true);
		else if (bike >= 0) ownBike(bikeIds[bike]);

		if (onLiveTransactionComplete != null) onLiveTransactionComplete(sku);
	}

	private static void purchaseFailed (string sku) {
		if (onLiveTransactionfailed != null) onLiveTransactionfailed(sku);
	}

	private static void ownBike (string id) {
		if (PlayerStatistics.getValue("Bike_" + id) == 0)
		{
			PlayerStatistics.updateValue("Bike_" + id, 1);
		}
	}

	/// <summary>
	/// Grants an offer: "Coins" adds value coins, "Bike" owns bike value. Answers {kind, bike id, coins}.
	/// </summary>
	public static string[] RedeemOffer (string kind, string value) {
		if (kind == "Coins")
		{
			PlayerStatistics.updateValue("User_Coins", float.Parse(value), true);
			return new string[] { kind, string.Empty, value };
		}
		ownBike(value);
		return new string[] { kind, value, string.Empty };
	}
}
