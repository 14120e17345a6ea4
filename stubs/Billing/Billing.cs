// Stand-in for the store side of Prime31's in-app billing plug-ins (StoreKit / Google IAB): the product list,
// purchases and restores that the game's own InApp asks for. There is no store and nothing is paid:
// - requestProductData lists each product asked for (a GoogleSkuInfo with its id and the price text "n/a");
// - purchaseProduct and restoreCompletedTransactions answer unpaid: failed, with an error text.
// Answers are handed to the callbacks at once, within the call.

using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	public const string c_strUnpaidPurchase = "The purchase failed: the store is not available.";
	public const string c_strUnpaidRestore = "Nothing was restored: the store is not available.";

	public static void requestProductData(string[] productIdentifiers, Action<List<GoogleSkuInfo>> onProductsReceived)
	{
		List<GoogleSkuInfo> lProducts = new List<GoogleSkuInfo>();
		for (int i = 0; i < productIdentifiers.Length; i++)
		{
			lProducts.Add(new GoogleSkuInfo { productId = productIdentifiers[i], price = "n/a" });
		}
		Debug.Log("Billing: " + lProducts.Count + " products listed");
		onProductsReceived(lProducts);
	}

	public static void purchaseProduct(string productIdentifier, Action<StoreKitTransaction> onPaid, Action<string> onFailed)
	{
		Debug.Log("Billing: " + productIdentifier + " not paid");
		onFailed(c_strUnpaidPurchase);
	}

	public static void restoreCompletedTransactions(Action<List<StoreKitTransaction>> onRestored, Action<string> onFailed)
	{
		Debug.Log("Billing: nothing restored");
		onFailed(c_strUnpaidRestore);
	}
}
