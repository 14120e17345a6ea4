/*
 * Animated popup menu opened over a parent menu together with the shared popup overlay. showPopup
 * marks the parent Overlayed, stores the yes and no actions and places the overlay one depth step
 * past this popup; closing removes its overlay entry and toggles the popup closed backward. The
 * chosen action runs when the popup is disabled at the end of that close, after its parent is
 * active again and the handler is in the saved state.
 */
using UnityEngine;
using System;

public class MenuPopup : MenuAnimatedNGUI
{
    public UILabel m_uiLabelMessage;
    public Transform m_transDepth;
    protected int m_iDepth;
    public bool m_bOverlay = true;
    protected Action m_actionOnNo, m_actionOnYes;
    private Action m_actionOnClose;

    protected override void Start()
    {
        base.Start();

        if (m_transDepth != null)
            m_iDepth = (int)m_transDepth.localPosition.z;
    }

    public virtual void showPopup(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, string _strMessage = "", 
        Action _actionOnNo = null, Action _actionOnYes = null, bool _bOverlayOnSelectBack = true, Action _actionOnBackgroundClick = null)
    {
        // Parent must be non-null; while Overlayed its onSelectBack is ignored.
        _parentMenu.CurrentMenuState = MenuState.Overlayed;

        m_actionOnNo = _actionOnNo;
        m_actionOnYes = _actionOnYes;

        showMenu(_eNextState, _eMenuTransition, _parentMenu);
        MenuHandler.instance.m_menuOverlayPopup.showOverlay(_actionOnBackgroundClick, _bOverlayOnSelectBack);
        // E.g. with m_iDepth 10 the overlay goes to 11, one step past the popup.
        MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);
        
        if (m_uiLabelMessage != null)
            m_uiLabelMessage.text = _strMessage;

        MenuHandler.instance.m_uiSounds.popupMovement(true);
    }

    protected override void onToggleFinished()
    {
        m_parentMenu.CurrentMenuState = MenuState.Active;
        base.onToggleFinished();
    }

    protected override void disable()
    {
        if (m_actionOnClose != null)
            m_actionOnClose();

        base.disable();
    }

    public virtual void onSelectYes()
    {
        if(CurrentMenuState == MenuState.Active)
            closePopup(m_actionOnYes);
    }

    public void onSelectNo()
    {
        if(CurrentMenuState == MenuState.Active)
            closePopup(m_actionOnNo);
    }

    public void closePopup(Action _actionOnClose = null)
    {     
        m_actionOnClose = _actionOnClose;

        if (m_bOverlay)
        {
            MenuHandler.instance.m_menuOverlayPopup.hideOverlay();
			MenuHandler.instance.m_uiSounds.popupMovement(false);
            // With nested popups the overlay moves back to one step past the parent popup, which
            // is still open.
            if (m_parentMenu is MenuPopup)
                MenuHandler.instance.m_menuOverlayPopup.setDepth((m_parentMenu as MenuPopup).m_iDepth + 1);
        }
        
        toggleMenu(m_eParentState, MenuTransition.Backward);
    }

    /// <summary>
    /// A back press is treated as choosing No.
    /// </summary>
    protected override void backToParentMenu()
    {        
        onSelectNo();
    }
}
