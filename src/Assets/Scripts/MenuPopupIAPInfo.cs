/*
 * Modal popup shown during an in-app purchase. It sets a message, runs the caller's action once
 * the show transition ends and then waits for handleCallback. Success or cancel closes it at once.
 * A failure shows the error and an OK button, and the popup closes when OK or the overlay is
 * tapped. After the closing toggle ends, the stored purchase delegate gets the success flag and
 * transaction once.
 */
using UnityEngine;
using System;

public class MenuPopupIAPInfo : MenuPopup
{
    private System.Action m_actionOnShow;

    public GameObject m_gobjOk;
    
    public enum Mode
    {
        none,
        invite
    }

    public enum State
    {
        init = 0,
        action,
        failed,
        succeeded,
        canceled
    }

    public delegate void FBCallbackWithResult(FBResult _fbResult);
    private InApp.delegateReturn m_delegateReturn;

    private bool m_bSuccessful;
    private StoreKitTransaction m_transaction;

    public virtual void showPopup(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, Action _actionOnShow, string _strMessage = "", Action _actionOnClosePopup = null, Action _actionOnYes = null, Mode _eMode = Mode.none)
    {
        // The overlay gets no callback, so tapping outside does nothing until a failure enables
        // OK. m_actionOnNo becomes the close action.
        _parentMenu.CurrentMenuState = MenuState.Overlayed;
        m_actionOnNo = _actionOnClosePopup;
        m_actionOnYes = _actionOnYes;
        m_actionOnShow = _actionOnShow;
        showMenu(_eNextState, _eMenuTransition, _parentMenu);
        MenuHandler.instance.m_menuOverlayPopup.showOverlay(null, true);
        MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);
        
        if (m_uiLabelMessage != null)
        {
            m_uiLabelMessage.text = _strMessage;
        }
    }

    protected override void enable()
    {
        base.enable();
        m_gobjOk.SetActive(false);
    }

    protected override void onShowFinished()
    {
        base.onShowFinished();
        // The show action is called without a null check, so callers must pass one.
        m_actionOnShow();
    }

    public void activateDeactivationByUser(string _strError)
    {
        m_uiLabelMessage.text = _strError;
        m_gobjOk.SetActive(true);
        // From now on, a tap on the overlay also closes through onSelectOk.
        MenuHandler.instance.m_menuOverlayPopup.changeLastParameters(onSelectOk, true);
    }

    public void handleCallback(bool _bSuccessful, StoreKitTransaction _transaction, InApp.delegateReturn _delegateReturn, string _strError = "" ,bool _bCanceled = false)
    {
        m_delegateReturn = _delegateReturn;
        m_bSuccessful = _bSuccessful;
        m_transaction = _transaction;

        if(_bSuccessful || _bCanceled)
        {
            onSelectOk();
        }
        else
        {
            activateDeactivationByUser(_strError);
        }
    }

    protected override void onToggleFinished()
    {
        base.onToggleFinished();

        // The delegate is cleared after the call so a later toggle does not report the purchase
        // twice.
        if (m_delegateReturn != null)
        {
            m_delegateReturn(m_bSuccessful, m_transaction);
            m_delegateReturn = null;
        }
    }

    public void onSelectOk()
    {
        closePopup(m_actionOnNo);
    }
}
