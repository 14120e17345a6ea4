using UnityEngine;
using System.Collections.Generic;

// ################################################################################

/// <summary>
/// In-app purchases.
/// Asks the store for the products of the in-app shop categories, buys and restores them,
/// and shows the progress in the IAP info popup.
/// </summary>
public class InApp : MiSingleton<InApp>
{
	/// <summary>
	/// Called when a purchase or restore is done: true with the transaction if the product was paid.
	/// </summary>
	public delegate void delegateReturn(bool _bPurchased, StoreKitTransaction _transaction);

	/// <summary>
	/// The categories whose items are bought in the store.
	/// </summary>
	private static readonly ShopItemHandler.Category[] c_arInAppCategories = { ShopItemHandler.Category.Characters, ShopItemHandler.Category.Premium };
	private const string c_strWaitForStore = "Connecting to the store...";

	/// <summary>
	/// True once the store listed the products.
	/// </summary>
	public bool m_bReceivedProducts = false;

	private List<GoogleSkuInfo> m_lProducts = new List<GoogleSkuInfo>();
	private delegateReturn m_delegateReturn;

	// ################################################################################

	void Start()
	{
		// the product id of an item is its ItemID's name
		List<string> lProductIDs = new List<string>();
		for (int i = 0; i < c_arInAppCategories.Length; i++)
		{
			ShopItem[] arShopItems = ShopItemHandler.instance.soGetShopOffer(c_arInAppCategories[i]).m_arShopItems;
			for (int j = 0; j < arShopItems.Length; j++)
			{
				lProductIDs.Add(arShopItems[j].m_eItemID.ToString());
			}
		}

		Billing.requestProductData(lProductIDs.ToArray(), productsReceived);
	}

	private void productsReceived(List<GoogleSkuInfo> _lProducts)
	{
		m_lProducts = _lProducts;
		m_bReceivedProducts = true;
	}

	/// <summary>
	/// The store's product of the item, null if the store doesn't list it.
	/// </summary>
	public GoogleSkuInfo getProductForItemID(ShopItem.ItemID _eItemID)
	{
		string strProductID = _eItemID.ToString();
		for (int i = 0; i < m_lProducts.Count; i++)
		{
			if (m_lProducts[i].productId == strProductID)
			{
				return m_lProducts[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Buys the item in the store; _delegateReturn gets the result once the IAP info popup is closed.
	/// </summary>
	public void purchase(ShopItem.ItemID _eItemID, delegateReturn _delegateReturn, MenuBase _parentMenu)
	{
		m_delegateReturn = _delegateReturn;
		string strProductID = _eItemID.ToString();

		MenuHandler.instance.m_menuPopupIAPInfo.showPopup(MenuHandler.State.MenuPopupIAPInfo, MenuBase.MenuTransition.Forward, _parentMenu,
			() => Billing.purchaseProduct(strProductID, purchaseSucceeded, failed), c_strWaitForStore);
	}

	/// <summary>
	/// Restores the purchases made before; _delegateReturn gets each restored transaction.
	/// </summary>
	public void restorePurchases(delegateReturn _delegateReturn, MenuBase _parentMenu)
	{
		m_delegateReturn = _delegateReturn;

		MenuHandler.instance.m_menuPopupIAPInfo.showPopup(MenuHandler.State.MenuPopupIAPInfo, MenuBase.MenuTransition.Forward, _parentMenu,
			() => Billing.restoreCompletedTransactions(restoreSucceeded, failed), c_strWaitForStore);
	}

	// ################################################################################

	private void purchaseSucceeded(StoreKitTransaction _transaction)
	{
		MenuHandler.instance.m_menuPopupIAPInfo.handleCallback(true, _transaction, m_delegateReturn);
	}

	private void restoreSucceeded(List<StoreKitTransaction> _lTransactions)
	{
		for (int i = 0; i < _lTransactions.Count; i++)
		{
			m_delegateReturn(true, _lTransactions[i]);
		}

		MenuHandler.instance.m_menuPopupIAPInfo.handleCallback(true, null, null);
	}

	private void failed(string _strError)
	{
		MenuHandler.instance.m_menuPopupIAPInfo.handleCallback(false, null, m_delegateReturn, _strError);
	}
}
