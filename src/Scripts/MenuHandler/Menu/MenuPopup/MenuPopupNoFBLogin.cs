/*
 * Offers a Facebook login from a popup. It opens the Facebook info popup with login, failure and
 * cancel callbacks, and goes back from this popup only if a login has succeeded by the time the
 * info popup closes.
 */
using UnityEngine;

public class MenuPopupNoFBLogin : MenuPopup
{
    #region public
    /// <summary>
    /// fbs the login.
    /// </summary>
    public void fbLogin()
    {
        // Ignored while a menu transition runs or this popup is not Active.
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            MenuHandler.instance.m_menuPopupFBInfo.showPopup(
                MenuHandler.State.MenuPopupFBInfo,
                MenuBase.MenuTransition.Forward,
                this,
                FBHandler.instance.loginCallback,
                loginFailed,
                loginCanceled,
                login,
                Localization.instance.Get(LocaText.Str.label_fb_info_login.ToString()),
                fbInfoClosed,
                null,
                MenuPopupFBInfo.Mode.none);
        }
    }
    #endregion

    #region private

    private void login(Facebook.FacebookDelegate _fbDelegate)
    {
        // Starts the FBHandler LOGIN action, handing on the delegate the info popup supplied.
        // ShopItem.ItemID.COUNT is passed as the item argument.
        FBHandler.instance.action(FBHandler.FBAction.LOGIN, null, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);
    }

    private void loginFailed(FBResult _result)
    {
        Debug.Log("failed");
    }

    private void loginCanceled()
    {
        Debug.Log("canceled");
    }

    private void fbInfoClosed()
    {
        // After a failed or canceled login this popup stays open, so the player can try again.
        if (FB.IsLoggedIn)
        {
            onSelectBack();
        }
    }
    
    #endregion
}
