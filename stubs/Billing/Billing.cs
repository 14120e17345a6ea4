// Stand-in for the store side of Prime31's in-app billing plug-ins (StoreKit / Google IAB): the product list,
// purchases and restores that the game's own InApp asks for. There is no store and nothing is paid:
// - requestProductData lists each product asked for (a GoogleSkuInfo with its id and the price text "n/a");
// - purchaseProduct and restoreCompletedTransactions answer unpaid: failed, with an error text.
// Only a test may make it answer paid, by setting answerPaidForTests (nothing in src/, host/ or stubs/ sets it):
// then a purchase answers with a StoreKitTransaction of the product, and a restore with the products bought so.
// Answers are handed to the callbacks at once, within the call.

using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	// set by tests only: purchases and restores are answered paid
	public static bool answerPaidForTests = false;

	public const string c_strUnpaidPurchase = "The purchase failed: the store is not available.";
	public const string c_strUnpaidRestore = "Nothing was restored: the store is not available.";

	private static List<string> s_lPaidProducts = new List<string>();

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
		if (answerPaidForTests)
		{
			s_lPaidProducts.Add(productIdentifier);
			Debug.Log("Billing: " + productIdentifier + " paid (test)");
			onPaid(new StoreKitTransaction { productIdentifier = productIdentifier });
			return;
		}

		Debug.Log("Billing: " + productIdentifier + " not paid");
		onFailed(c_strUnpaidPurchase);
	}

	public static void restoreCompletedTransactions(Action<List<StoreKitTransaction>> onRestored, Action<string> onFailed)
	{
		if (answerPaidForTests)
		{
			List<StoreKitTransaction> lTransactions = new List<StoreKitTransaction>();
			for (int i = 0; i < s_lPaidProducts.Count; i++)
			{
				lTransactions.Add(new StoreKitTransaction { productIdentifier = s_lPaidProducts[i] });
			}
			Debug.Log("Billing: " + lTransactions.Count + " purchases restored (test)");
			onRestored(lTransactions);
			return;
		}

		Debug.Log("Billing: nothing restored");
		onFailed(c_strUnpaidRestore);
	}
}
