/*
 * Lets the player send spare barrel tiles to Facebook friends. showPopupSendBarrel sets the barrel
 * texture, overlays the parent, shows the popup with a dimming overlay one layer above it, and
 * calls updateVisuals. updateVisuals enables only tiles the player owns more than one of, and
 * highlights each one through its texture's material. Picking a tile stores its index and opens
 * the friend selector for that tile's item.
 */
using UnityEngine;
using System;

public class MenuPopupSendBarrelTile : MenuPopup 
{
	#region inspector vars
	[SerializeField]
	public UITexture[] m_uiTextureBarrel;
	#endregion
	
	#region inspector vars
	[SerializeField]
	public UILabel[] m_arLabelAmount;

	[SerializeField]
	public UIButton[] m_arTileButtons;
	#endregion

	#region privateVars
	private ShopItem m_ShopItem;
	#endregion

	#region inspector vars
	[SerializeField]
	public Color m_BackgroundColor;

	[SerializeField]
	public UILabel m_uiLabelEXP;
	#endregion

	#region privateVars
	/// <summary>
	/// Index of the last tile chosen for sending; it stays int.MaxValue until a tile is picked.
	/// </summary>
	private int m_iLastIndex = int.MaxValue;
	/// <summary>
	/// False until setBarrelState has made its first copies; from then on, each copy it replaces is
	/// destroyed.
	/// </summary>
	private bool m_bMaterialsCopied = false;
	#endregion

	#region inspector vars
	[SerializeField]
	public int m_iRecievedEXP = 100;
	#endregion

	#region public

	public void showPopupSendBarrel(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, ShopItem _shopItem, Texture _texBarrel, string _strMessage = "", Action _actionOnNo = null, Action _actionOnYes = null)
    {
        m_uiLabelEXP.text = string.Format(Localization.instance.Get(LocaText.Str.label_send_barrel_piece_question_00.ToString()), m_iRecievedEXP);

        for (int i = 0; i < m_uiTextureBarrel.Length; ++i)
        {
            m_uiTextureBarrel[i].mainTexture = _texBarrel;
        }

        m_ShopItem = _shopItem;

        // The parent is marked Overlayed before this popup is shown over it.
        _parentMenu.CurrentMenuState = MenuBase.MenuState.Overlayed;

        m_actionOnNo = _actionOnNo;
        m_actionOnYes = _actionOnYes;
        showMenu(_eNextState, _eMenuTransition, _parentMenu);

        MenuHandler.instance.m_menuOverlayPopup.showOverlay(onSelectBack,true);
        // The overlay is placed one depth above this popup.
        MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);

        updateVisuals();

        if (m_uiLabelMessage != null)
        {
            m_uiLabelMessage.text = _strMessage;
        }
    }

	public void updateVisuals()
	{
		Vector4 v4Selection = Vector4.zero;

		// Vector4 only has indices 0 to 3, so at most four dependent items can be handled here.
		for (int i = 0; i < m_ShopItem.m_arDependentItems.Length; ++i)
		{
			int iCurrentAmount = GameState.Instance.m_listShopItemAmountLists[(int)m_ShopItem.m_arDependentItems[i]];
			// One of each tile is always kept: an owned amount of 3 shows "x2" with the button
			// enabled. An amount of 1 or 0 hides the label and disables the button.
			if (iCurrentAmount > 1)
			{
				v4Selection[i] = 1;
				iCurrentAmount--;
				m_arLabelAmount[i].text = "x" + iCurrentAmount;
				m_arLabelAmount[i].gameObject.SetActive(true);
				m_arTileButtons[i].isEnabled = true;
			}
			else
			{
				m_arLabelAmount[i].gameObject.SetActive(false);
				m_arTileButtons[i].isEnabled = false;
			}
		}

		setBarrelState(v4Selection);
	}

    private void setBarrelState(Vector4 _v4Selection)
    {
        for (int i = 0; i < m_uiTextureBarrel.Length; ++i)
        {
            // Each texture gets a vector holding only its own component, so texture i shows only
            // tile i's highlight state.
            Vector4 v4TileSelection = Vector4.zero;
            v4TileSelection[i] = _v4Selection[i];

            // A fresh material is made on every call. The copy it replaces is destroyed only after
            // the first call, so the material the texture started with is left alone.
            Material newMat = new Material(m_uiTextureBarrel[i].material);
            if (m_bMaterialsCopied)
            {
                Destroy(m_uiTextureBarrel[i].material);
            }
            m_uiTextureBarrel[i].material = newMat;
            newMat.SetVector("_Selection", v4TileSelection);
            newMat.SetColor("_BackColor", m_BackgroundColor);
            // When NGUI already has a draw call for the texture, its dynamic material gets the
            // same values so the change shows right away.
            if (m_uiTextureBarrel[i].drawCall)
            {
                m_uiTextureBarrel[i].drawCall.dynamicMaterial.SetVector("_Selection", v4TileSelection);
                m_uiTextureBarrel[i].drawCall.dynamicMaterial.SetColor("_BackColor", m_BackgroundColor);
            }            
        }
        m_bMaterialsCopied = true;
    }

	#endregion

	#region private
	public void OnSelectBarrelTile00()
	{
		processFBSend(0);
	}
	
	public void OnSelectBarrelTile01()
	{
		processFBSend(1);
	}

	public void OnSelectBarrelTile02()
	{
		processFBSend(2);
	}

	public void OnSelectBarrelTile03()
	{
		processFBSend(3);
	}

	private void processFBSend(int _iIndex)
	{
		// Sending works only for items with exactly four dependent tiles; for any other count a
		// tap does nothing.
		if (m_ShopItem.m_arDependentItems.Length == 4)
		{
			m_iLastIndex = _iIndex;
			MenuHandler.instance.m_menuPopupFBFriendSelector.showPopupFriendSelector(MenuHandler.State.MenuPopupFBFriendSelector, MenuTransition.Forward, this, MenuPopupFBFriendSelector.Type.sendBarrelTile, m_ShopItem.m_arDependentItems[m_iLastIndex], m_iLastIndex, string.Empty);
		}
	}
	#endregion

}
