using UnityEngine;

// ################################################################################
/// <summary>
/// Shop item object base.
/// Base class for all object which can be selected in the menu (offers, powerups, barrels, characters).
/// </summary>

public class ShopItemObjectBase : MonoBehaviour
{
	/// <summary>
	/// The shop item.
	/// </summary>
	[HideInInspector]
	public ShopItem m_shopItem;
	
	/// <summary>
	/// Name of the u label.
	/// </summary>
	public UILabel m_uiLabelName;
	
	/// <summary>
	/// Button to select an already purchased item.
	/// </summary>
	public GameObject m_goButtonUse;
	
	/// <summary>
	/// The m_menu shop.
	/// </summary>
	protected MenuBase m_parentMenu;
	
	/// <summary>
	/// Init the ShopItemObject with a given item and the parent menu.
	/// </summary>
	/// <param name="_shopItem">A shop item, all the information for this object</param>
	/// <param name="_parentMenu">A menu base class, the parent menu base.</param>
	public virtual void init( ShopItem _shopItem, MenuBase _parentMenu)
	{
		// Both must be set before refreshItem, which reads m_shopItem.
		m_shopItem = _shopItem;
		m_parentMenu = _parentMenu;
		
		// Every init resets the state to locked. The real state has to be set after init.
		m_shopItem.CurrentState = ShopItem.State.locked;
	}
	
	/// <summary>
	/// Refresh the visualization of this object.
	/// </summary>
	public virtual void refreshItem()
	{
		// The localized name is a format string. Its placeholder gets fValue truncated toward
		// zero, so 2.7 shows as 2.
		m_uiLabelName.text = string.Format( Localization.instance.Get( m_shopItem.m_strName), (int)m_shopItem.fValue);
	}
	
	/// <summary>
	/// User selected the buy button.
	/// </summary>
	public virtual void onSelectBuy()
	{
	}
	
	/// <summary>
	/// User selected the use button.
	/// </summary>
	public virtual void onSelectUse()
	{
	}
	
	/// <summary>
	/// Select this item visually.
	/// </summary>
	public virtual void selectObject()
	{
	}
	
	/// <summary>
	/// Deselect this item visually.
	/// </summary>
	public virtual void deselectObject()
	{
	}
}
