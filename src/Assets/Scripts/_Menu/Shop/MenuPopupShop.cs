/*
 * Shop popup singleton that builds one item list per configured category, switches between
 * categories and applies purchases to GameState. Awake pads the GameState item lists to
 * ItemID.COUNT. It numbers each MenuShopObject with m_ID so m_listShopItemObjectLists can be
 * indexed by it, then creates item objects for every category. changeCategory shows one category,
 * hides the rest and refreshes its items. The two buyItem overloads update the owned-amount
 * counters and save. The full overload also refreshes the view and equips the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuPopupShop : MenuPopup
{
	public GameObject m_goShopItem;

	public GameObject m_goShopItemBarrel;

	private MiTweenPos[] m_arTweensShopSelection;

	public MiTweenPos m_tweenPosButler;

	private Vector2 m_v2ClipOffsetDefault;

	private ShopItemHandler m_ShopItemHandler;

	private List<List<ShopItemObjectBase>> m_listShopItemObjectLists = new List<List<ShopItemObjectBase>>();

	public List<MenuShopObject> m_lMenuShopCategory;

	public GameObject m_gobjPremium;

	public UILabel m_uiLabelPremium;

	private ShopItemObject m_ShopItemObjectSelected;

	/// <summary>
	/// The category is static, so it stays the same across instances and is remembered between
	/// openings.
	/// </summary>
	private static ShopItemHandler.Category s_eCurrentCategory;

	private static MenuPopupShop s_instance = null;

	public static MenuPopupShop instance
	{
		get
		{
			return s_instance;
		}
	}

	public static ShopItemHandler.Category CurrentCategory
	{
		get
		{
			return s_eCurrentCategory;
		}
		set
		{
			s_eCurrentCategory = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
		m_ShopItemHandler = ShopItemHandler.instance;
		// Entries are only appended past the current length, so saved values are kept. New items
		// start at their start amount, or 0 when siGetShopItem returns null.
		for (int i = 0; i < (int)ShopItem.ItemID.COUNT; i++)
		{
			if (GameState.Instance.m_listShopItemAmountLists.Count <= i)
			{
				ShopItem shopItem = m_ShopItemHandler.siGetShopItem((ShopItem.ItemID)i);
				int iStartAmount = 0;
				if (shopItem != null)
				{
					iStartAmount = shopItem.m_iStartAmount;
				}
				GameState.Instance.m_listShopItemAmountLists.Add(iStartAmount);
			}
			if (GameState.Instance.m_lfCurrentDependentItemMustDropLastTile.Count <= i)
			{
				GameState.Instance.m_lfCurrentDependentItemMustDropLastTile.Add(0f);
			}
			if (GameState.Instance.m_lfCurrentDependentItemShouldDrop.Count <= i)
			{
				GameState.Instance.m_lfCurrentDependentItemShouldDrop.Add(0f);
			}
		}
		for (int j = 0; j < m_lMenuShopCategory.Count; j++)
		{
			// m_ID is this entry's list index. The inner list is added before createItemSelection,
			// which looks it up by m_ID.
			m_lMenuShopCategory[j].m_ID = j;
			m_listShopItemObjectLists.Add(new List<ShopItemObjectBase>());
			createItemSelection(m_lMenuShopCategory[j].m_eCategory);
		}
		// The default clip offset is taken from the first category, so the list needs at least one
		// entry.
		m_v2ClipOffsetDefault = m_lMenuShopCategory[0].m_uiPanel.clipOffset;
	}

	protected override void Start()
	{
		base.Start();
		disableAllShopSelections();
	}

	protected override void enable()
	{
		base.enable();
		for (int i = 0; i < m_lMenuShopCategory.Count; i++)
		{
			// Every category panel goes back to its default position and clip offset each time the
			// popup is enabled.
			m_lMenuShopCategory[i].m_uiPanel.cachedTransform.localPosition = Vector3.zero;
			m_lMenuShopCategory[i].m_uiPanel.clipOffset = m_v2ClipOffsetDefault;
		}
	}

	public void showShop(MenuHandler.State _eNextState, MenuTransition _eMenuTransition = MenuTransition.None, MenuBase _parentMenu = null, ShopItemHandler.Category _eCategory = ShopItemHandler.Category.Barrels)
	{
		_parentMenu.CurrentMenuState = MenuState.Overlayed;
		showMenu(_eNextState, _eMenuTransition, _parentMenu);
		MenuHandler.instance.m_menuOverlayPopup.showOverlay(onSelectBack, true);
		// The overlay is placed one depth above this popup.
		MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);
		MenuHandler.instance.m_uiSounds.popupMovement(true);
		changeCategory(_eCategory);
	}

	public void selectCategory(ShopItemHandler.Category _eCategory)
	{
		if (_eCategory != s_eCurrentCategory)
		{
			// Coroutines are stopped only when the category actually changes; picking the current
			// one does nothing.
			StopAllCoroutines();
			changeCategory(_eCategory);
		}
	}

	public void refreshPremium()
	{
		m_uiLabelPremium.text = GameState.Instance.m_iPremium.ToString();
	}

	private void changeCategory(ShopItemHandler.Category _eCategory)
	{
		// The premium currency label is shown only for the random barrel tile category, refreshed
		// as it appears.
		if (_eCategory != ShopItemHandler.Category.RandomBarrelTile)
		{
			m_gobjPremium.SetActive(false);
		}
		else
		{
			m_gobjPremium.SetActive(true);
			refreshPremium();
		}
		MenuShopObject shopObjectForCategory = getShopObjectForCategory(_eCategory);
		shopObjectForCategory.m_goCategory.SetActive(true);
		// Passing false hides every category except the selected one.
		setActiveStateOfShopGo(shopObjectForCategory.m_eCategory, false);
		s_eCurrentCategory = _eCategory;
		refreshItemSelection(_eCategory);
	}

	/// <summary>
	/// Returns the first entry with a matching category, or null when none matches.
	/// </summary>
	private MenuShopObject getShopObjectForCategory(ShopItemHandler.Category _eCategory)
	{
		for (int i = 0; i < m_lMenuShopCategory.Count; i++)
		{
			if (m_lMenuShopCategory[i].m_eCategory == _eCategory)
			{
				return m_lMenuShopCategory[i];
			}
		}
		return null;
	}

	private void setActiveStateOfShopGo(ShopItemHandler.Category _eCategory, bool _bActive)
	{
		for (int i = 0; i < m_lMenuShopCategory.Count; i++)
		{
			if (m_lMenuShopCategory[i].m_eCategory != _eCategory)
			{
				m_lMenuShopCategory[i].m_goCategory.SetActive(_bActive);
			}
		}
	}

	private void createItemSelection(ShopItemHandler.Category _eCategory)
	{
		ShopOffer shopOffer = m_ShopItemHandler.soGetShopOffer(_eCategory);
		MenuShopObject shopObjectForCategory = getShopObjectForCategory(_eCategory);
		GameObject goGrid = shopObjectForCategory.m_goGrid;
		List<ShopItemObjectBase> lShopItemObjects = m_listShopItemObjectLists[shopObjectForCategory.m_ID];
		for (int i = 0; i < shopOffer.m_arShopItems.Length; i++)
		{
			GameObject goShopItem;
			if (_eCategory == ShopItemHandler.Category.Barrels)
			{
				goShopItem = NGUITools.AddChild(goGrid, m_goShopItemBarrel);
				// The daily barrel list grows with the offer. The item ID is set only when an
				// entry is created, so existing entries keep their saved data.
				if (GameState.Instance.m_lDailyActiveBarrel.Count <= i)
				{
					GameState.Instance.m_lDailyActiveBarrel.Add(new DailyActiveBarrel());
					GameState.Instance.m_lDailyActiveBarrel[i].m_eItemID = shopOffer.m_arShopItems[i].m_eItemID;
				}
				goShopItem.GetComponent<ShopItemObjectBarrel>().dailyActiveBarrel = GameState.Instance.m_lDailyActiveBarrel[i];
			}
			else
			{
				goShopItem = NGUITools.AddChild(goGrid, m_goShopItem);
			}
			// Two-digit names such as 01ShopItem and 09ShopItem keep alphabetical order the same
			// as offer order up to 99 items.
			goShopItem.name = (i + 1).ToString("00") + "ShopItem";
			lShopItemObjects.Add(goShopItem.GetComponent<ShopItemObjectBase>());
			// Indexing by i assumes the list was empty before this loop, which holds because Awake
			// runs it once per category.
			lShopItemObjects[i].init(shopOffer.m_arShopItems[i], this);
		}
		goGrid.GetComponent<UIGrid>().Reposition();
	}

	public void refreshItemSelection(ShopItemHandler.Category _eCategory)
	{
		MenuShopObject shopObjectForCategory = getShopObjectForCategory(_eCategory);
		List<ShopItemObjectBase> lShopItemObjects = m_listShopItemObjectLists[shopObjectForCategory.m_ID];
		ShopOffer shopOffer = m_ShopItemHandler.soGetShopOffer(_eCategory);
		// Offer progress is recomputed from the area count, pearls and premium currency before
		// each item redraws.
		shopOffer.refreshOfferProgress(GameState.Instance.m_listIAreas.Count, GameState.Instance.m_iPearls, GameState.Instance.m_iPremium);
		for (int i = 0; i < shopOffer.m_arShopItems.Length; i++)
		{
			lShopItemObjects[i].refreshItem();
			// In the character category, the item matching the player's current skin is marked as
			// selected.
			if (_eCategory == ShopItemHandler.Category.Characters && (int)shopOffer.m_arShopItems[i].m_eItemID == GameState.Instance.m_iPlayerSkin)
			{
				m_ShopItemObjectSelected = (ShopItemObject)lShopItemObjects[i];
				lShopItemObjects[i].selectObject();
			}
		}
	}

	public void resetShop()
	{
		// Amounts are rebuilt from scratch: every item gets its start amount, or 0 if it has no
		// ShopItem.
		GameState.Instance.m_listShopItemAmountLists.Clear();
		for (int i = 0; i < (int)ShopItem.ItemID.COUNT; i++)
		{
			GameState.Instance.m_listShopItemAmountLists.Add(0);
			ShopItem shopItem = m_ShopItemHandler.siGetShopItem((ShopItem.ItemID)i);
			if (shopItem != null)
			{
				GameState.Instance.m_listShopItemAmountLists[i] = shopItem.m_iStartAmount;
			}
		}
		if (CurrentMenuState == MenuState.Active)
		{
			MenuBase menuBaseByState = MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);
			if (menuBaseByState != null)
			{
				// The open menu is re-parented to the main menu so the backward transition lands
				// there.
				menuBaseByState.m_parentMenu = MenuHandler.instance.m_menuMain;
			}
			toggleMenu(MenuHandler.CurrentState, MenuTransition.Backward);
		}
	}

	public void buyItem(ShopItem _shopItem, bool _bWithPremium = false, int _iAmount = 1, bool _bRestore = false, bool _bInAppPurchase = false)
	{
		// In-app purchases only log here. Premium currency is deducted only for premium purchases,
		// and never on restore.
		if (!_bRestore)
		{
			if (_bInAppPurchase)
			{
				Debug.Log("Inapp purchase " + _shopItem.m_eItemID);
			}
			else if (_bWithPremium)
			{
				GameState.Instance.m_iPremium -= _shopItem.m_iPricePremium;
				MenuHandler.instance.m_menuMain.refreshPremium();
			}
		}
		_shopItem.CurrentState = ShopItem.State.purchased;
		if (!_bRestore)
		{
			// A normal buy adds _iAmount to the item and to each included item. For example, one
			// bundle with two included items raises three counters by 1.
			GameState.Instance.m_listShopItemAmountLists[(int)_shopItem.m_eItemID] += _iAmount;
			for (int i = 0; i < _shopItem.m_arIncludedItems.Length; i++)
			{
				GameState.Instance.m_listShopItemAmountLists[(int)_shopItem.m_arIncludedItems[i]] += _iAmount;
			}
		}
		else
		{
			// A restore sets the counters to _iAmount instead of adding to them.
			GameState.Instance.m_listShopItemAmountLists[(int)_shopItem.m_eItemID] = _iAmount;
			for (int j = 0; j < _shopItem.m_arIncludedItems.Length; j++)
			{
				GameState.Instance.m_listShopItemAmountLists[(int)_shopItem.m_arIncludedItems[j]] = _iAmount;
			}
		}
		GameState.save(false);
		if (_bRestore)
		{
			// Restores save and stop here, without refreshing the UI or equipping.
			return;
		}
		refreshItemSelection(s_eCurrentCategory);
		if (_shopItem.m_eCategory == ShopItemHandler.Category.Characters && _shopItem.m_eItemID != ShopItem.ItemID.CharacterBundleHippoMonkey)
		{
			// Characters are equipped along with their matching item object so the selection
			// highlight moves. The hippo-monkey bundle is never equipped.
			equipItem(_shopItem, (ShopItemObject)m_listShopItemObjectLists[getShopObjectForCategory(_shopItem.m_eCategory).m_ID].Find((ShopItemObjectBase item) => item.m_shopItem.m_eItemID == _shopItem.m_eItemID));
		}
		else if (_shopItem.m_eItemID != ShopItem.ItemID.CharacterBundleHippoMonkey)
		{
			equipItem(_shopItem);
		}
		MenuHandler.instance.m_menuMain.refreshPremium();
	}

	/// <summary>
	/// Lighter purchase: it adds to the item's own counter but not to included items, and saving is
	/// optional. LevelUpItem uses it to defer saving.
	/// </summary>
	public void buyItem(ShopItem _shopItem, int _iAmount, bool _bSave = true)
	{
		_shopItem.CurrentState = ShopItem.State.purchased;
		GameState.Instance.m_listShopItemAmountLists[(int)_shopItem.m_eItemID] += _iAmount;
		if (_bSave)
		{
			GameState.save(false);
		}
	}

	public void equipItem(ShopItem _shopItem, ShopItemObject _shopItemObject = null)
	{
		if (_shopItemObject != null)
		{
			// The previous selection is deselected before the new object is selected, so only one
			// stays highlighted.
			m_ShopItemObjectSelected.deselectObject();
			m_ShopItemObjectSelected = _shopItemObject;
			m_ShopItemObjectSelected.selectObject();
		}
		switch (_shopItem.m_eCategory)
		{
		case ShopItemHandler.Category.Barrels:
			MenuHandler.instance.m_menuMain.refreshBarrel(_shopItem, false);
			break;
		case ShopItemHandler.Category.Characters:
			MenuHandler.instance.m_menuMain.refreshCharacter(_shopItem, false, true);
			break;
		case ShopItemHandler.Category.Consumables:
			MenuHandler.instance.m_menuMain.refreshConsumable(_shopItem);
			break;
		case ShopItemHandler.Category.RandomBarrelTile:
			// fValue is truncated to an int, so 2.9 grants 2 random barrel pieces.
			Reward.instance.randomBarrelPieces((int)_shopItem.fValue);
			break;
		case ShopItemHandler.Category.Premium:
			break;
		}
	}

	public void onSelectClose()
	{
		if (CurrentMenuState == MenuState.Active)
		{
			toggleMenu(MenuHandler.State.MenuMain, MenuTransition.Backward);
		}
	}

	public void showRandomBarrelPieces(List<ShopItem> _lItems)
	{
		// The item popup opens only while the shop is active and no menu transition is running.
		if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
		{
			MenuHandler.instance.m_menuPopupItem.showPopupItemCollection(MenuHandler.State.MenuPopupItem, MenuTransition.Forward, this, _lItems, string.Empty, null, null, LevelUpItem.Mode.singleItem);
		}
	}

	protected override void onToggleFinished()
	{
		base.onToggleFinished();
		// A positive amount at item index 143 becomes a chest of 2 unique random barrel pieces.
		// The counter is then zeroed and saved, so each stock converts once.
		if (GameState.Instance.m_listShopItemAmountLists[143] > 0)
		{
			Chest chest = new Chest();
			chest.m_lShopItem = Reward.instance.randomBarrelPiecesUnique(2);
			GameState.Instance.m_Chest = chest;
			GameState.Instance.m_listShopItemAmountLists[143] = 0;
			GameState.save(false);
		}
		PlayerLevel.instance.refreshPlayerLevel();
	}

	protected override void onShowFinished()
	{
		base.onShowFinished();
		// Showing the character category triggers its tutorial.
		if (s_eCurrentCategory == ShopItemHandler.Category.Characters)
		{
			Tutorial.instance.display(LocaText.Str.tut_characters, true, null, null, null);
		}
	}

	protected override void startToggleTransition(MenuTransition _eMenuTransition)
	{
		disableAllShopSelections();
		base.startToggleTransition(_eMenuTransition);
	}

	private IEnumerator disableShopSelection(int _iIndex, float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
	}

	private void disableAllShopSelections()
	{
	}
}
