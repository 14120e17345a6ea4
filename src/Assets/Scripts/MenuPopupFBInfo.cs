using Facebook;
using System;
using UnityEngine;

/// <summary>
/// Popup to get info User about actions regarding facebook
/// </summary>
public class MenuPopupFBInfo : MenuPopup
{
    #region Variables

    #region Private
    /// <summary>
    /// Reset to init on every enable. fbCallback then records how the action ended.
    /// </summary>
    private State m_eState;
    private Mode m_eMode;
    // for Facebook actions
    private FacebookDelegate m_FBCallback;
    private FBCallbackWithResult m_actionSucceeded;
    private FBCallbackWithResult m_actionFailed;
    private System.Action m_actionCanceled;
    private FBInfoDelegate m_FBActionDelegate;
    private FBResult m_fbResult;
    #endregion

    #region Public
    public GameObject m_gobjOk;
    #endregion
    #endregion

    #region Functions

    #region Public
    /// <summary>
    /// Shows popup
    /// </summary>
    public virtual void showPopup(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition, MenuBase _parentMenu, FBCallbackWithResult _actionSucceeded, FBCallbackWithResult _actionFailed, System.Action _actionCaneled, FBInfoDelegate _fbActionDelegate, string _strMessage = "", System.Action _actionOnClosePopup = null, System.Action _actionOnYes = null, Mode _eMode = Mode.none)
    {        
        _parentMenu.CurrentMenuState = MenuBase.MenuState.Overlayed;
        m_eMode = _eMode;
        m_actionOnNo = _actionOnClosePopup;
        m_actionOnYes = _actionOnYes;
        m_actionSucceeded = _actionSucceeded;
        m_actionFailed = _actionFailed;
        m_actionCanceled = _actionCaneled;
        m_FBActionDelegate = _fbActionDelegate;

        showMenu(_eNextState, _eMenuTransition, _parentMenu);

        MenuHandler.instance.m_menuOverlayPopup.showOverlay(null, false);
        MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);

        if (m_uiLabelMessage != null)
        {
            m_uiLabelMessage.text = _strMessage;
        }
    }

    /// <summary>
    /// Sets up the callback and resets the state while enabling
    /// </summary>
    protected override void enable()
    {
        // The callback is created before the base enable call and before the state reset.
        m_FBCallback = new FacebookDelegate(fbCallback);

        // do mandatory base call
        base.enable();
        m_eState = State.init;

        // disable ok button
        m_gobjOk.SetActive(false);
    }

    /// <summary>
    /// Called when the popup has finished showing
    /// </summary>
    protected override void onShowFinished()
    {
        // do mandatory base call
        base.onShowFinished();

        // Invite mode shows the invite tutorial first. The Facebook action runs from either of its
        // callbacks.
        if (m_eMode == Mode.invite)
        {
            Tutorial.instance.display(LocaText.Str.tut_invite, true, fbActionDelegate, null, fbActionDelegate);
        }
        else
        {
            fbActionDelegate();
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// Invokes action delegate
    /// </summary>
    private void fbActionDelegate()
    {
        // The action receives fbCallback, so its result always comes back through this popup.
        m_FBActionDelegate(m_FBCallback);
    }

    /// <summary>
    /// The callback after calling Facebook-action
    /// </summary>
    private void fbCallback(FBResult _fbResult)
    {
        m_fbResult = _fbResult;

        // Results are acted on only while this popup is active and current. m_fbResult is stored
        // either way.
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition && MenuHandler.CurrentState == MenuHandler.State.MenuPopupFBInfo)
        {
            //  1. User canceled
            if (FBHandler.instance.bCheckIfDialogueCanceled(_fbResult))
            {
                // Both cancel and success close the popup before calling the caller's handler.
                closePopup(m_actionOnNo);
                m_eState = State.canceled;
                m_actionCanceled();
            }
            else
            {
                //  2. Success: No error occured
                if (string.IsNullOrEmpty(_fbResult.Error))
                {
                    closePopup(m_actionOnNo);
                    m_eState = State.succeeded;
                    m_actionSucceeded(_fbResult);
                }
                else
                {
                    //  3. Error occured
                    m_eState = State.failed;
                    // On error the popup stays open with Ok. The overlay click is redirected to
                    // onSelectOk, so both paths run the failure handler.
                    m_uiLabelMessage.text = Localization.instance.Get("label_fb_generic_error");
                    m_gobjOk.SetActive(true);
                    // change delegates of overlay
                    MenuHandler.instance.m_menuOverlayPopup.changeLastParameters(onSelectOk, true);                    
                }
            }
        }
    }

    /// <summary>
    /// Closes the popup by selecting info ok
    /// </summary>
    public void onSelectOk()
    {
        // The failure handler runs only for an error result, and only after the popup is closed.
        closePopup(m_actionOnNo);

        // for a failed Facebook action: do failed action
        if (m_eState == State.failed)
        {
            m_actionFailed(m_fbResult);
        }
    }

    #endregion
    #endregion


    #region Enums
    public enum State
    {
        init,
        action,
        failed,
        succeeded,
        canceled,
    }

    public enum Mode
    {
        none,
        invite,
    }
    #endregion

    #region Delegates
    public delegate void FBCallbackWithResult(FBResult _fbResult);
    /// <summary>
    /// Runs the Facebook action and must pass the given callback on so the popup receives the
    /// result.
    /// </summary>
    public delegate void FBInfoDelegate(FacebookDelegate _FBCallback);
    #endregion

}
