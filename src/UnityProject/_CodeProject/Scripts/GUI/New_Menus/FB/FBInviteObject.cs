/*
 * UI row for a friend who accepted an invite: init fills the localized message with the user's
 * name and, when a picture exists, shows UserHandler's copy of it; OK forwards the user to the
 * messages popup.
 */
using UnityEngine;


public class FBInviteObject : MonoBehaviour
{
    public UITexture m_uiProfileTexture;
    [HideInInspector] public NoahUser m_noahUser;
    public UILabel m_uiMessage;

    public void init(NoahUser _noahUser)
    {
        m_noahUser = _noahUser;

        if (m_noahUser.tProfilePicture != null)
        {
            m_uiProfileTexture.mainTexture = UserHandler.instance.getUser(m_noahUser.m_strUserID).tProfilePicture;
        }

        m_uiMessage.text = string.Format(Localization.instance.Get("label_accepted_invite"), m_noahUser.m_strName);
    }

    public void onSelectOk()
    {
        MenuHandler.instance.m_menuPopupFBMessages.onSelectOk(m_noahUser);
    }
}
