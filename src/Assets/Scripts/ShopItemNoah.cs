/*
 * Reports the share of dependent items owned as a percentage from 0 to 100, and logs it on every
 * read.
 */
using UnityEngine;

public class ShopItemNoah : ShopItem
{
	
	private float m_fDonePercentage;
	
	public float fDonePercentage
	{
		get
		{
			int _iDependentGoalItems = this.m_arDependentItems.Length;
			
			int _iHasTiles = 0;
			
			for(int i = 0; i < this.m_arDependentItems.Length; ++i)
			{
				if(GameState.Instance.m_listShopItemAmountLists[(int)this.m_arDependentItems[i]] > 0)
				{
					_iHasTiles = _iHasTiles + 1;
				}
			}
			
			// Dividing by count/100 scales the result to a percentage: 3 owned of 4 gives 3 / 0.04
			// = 75. An empty array gives 0/0, which is NaN.
			this.m_fDonePercentage = ((float) _iHasTiles) / ( ((float) _iDependentGoalItems) / 100f );
			Debug.Log("fdone: " + this.name + " : " +  this.m_fDonePercentage);
			return this.m_fDonePercentage;
		}
	}
}
