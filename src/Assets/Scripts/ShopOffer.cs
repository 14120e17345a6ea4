/*
 * Moves each offered item's shop state forward from GameState ownership, progress and currency.
 * Owned items become purchased. Locked items unlock once progress is reached and every dependent
 * is owned, and unlocked items become purchasable if either currency covers its price. One call
 * can go from locked to purchasable, and no branch moves an item back down.
 */
using UnityEngine;

public class ShopOffer : MonoBehaviour {

	public ShopItemHandler.Category m_eShopCategory;
	public ShopItem[] m_arShopItems;
	
	public void refreshOfferProgress(int _iCurrentProgress, int _iCurrentPearls, int _iCurrentPremium)
	{
		for(int i = 0; i < this.m_arShopItems.Length; ++i)
		{
			ShopItem _shopItem = this.m_arShopItems[i];
			if(GameState.Instance.m_listShopItemAmountLists[((int)_shopItem.m_eItemID)] > 0)
			{
				_shopItem.CurrentState = ShopItem.State.purchased;
			}
			else
			{
				if(_shopItem.CurrentState == ShopItem.State.locked)
				{
					if(_iCurrentProgress >= _shopItem.m_iDependentProgress)
					{
						if(_shopItem.m_arDependentItems.Length > 0)
						{
							// All dependents must be owned; an item that has none unlocks on
							// progress alone.
							int _iAllDependentsFullFilled = 0;
							for(int j = 0; j < _shopItem.m_arDependentItems.Length; ++j)
							{
								if(GameState.Instance.m_listShopItemAmountLists[((int)_shopItem.m_arDependentItems[j])] > 0)
								{
									_iAllDependentsFullFilled = _iAllDependentsFullFilled + 1;
								}
							}
							if(_iAllDependentsFullFilled == _shopItem.m_arDependentItems.Length)
							{
								_shopItem.CurrentState = ShopItem.State.unlocked;
							}
						}
						else
						{
							_shopItem.CurrentState = ShopItem.State.unlocked;
						}
					}
				}
				if(_shopItem.CurrentState == ShopItem.State.unlocked)
				{
					// Either currency is enough on its own, so a price of 0 in one currency always
					// passes this check.
					if(_iCurrentPearls >= _shopItem.m_iPricePearls || _iCurrentPremium >= _shopItem.m_iPricePremium)
					{
						_shopItem.CurrentState = ShopItem.State.purchasable;
					}
				}
			}
		}
	}
}
