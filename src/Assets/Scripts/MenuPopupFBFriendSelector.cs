/*
 * Facebook friend picker used both to gift a barrel tile and to invite friends. Enabling rebuilds
 * one list object per Facebook user from the source list chosen by the popup type. Update then
 * keeps only a sliding window of those objects active, recycling rows at the top and bottom as the
 * scroll view moves and springing the view back one cell to hide each shift. Picking a friend
 * opens the Facebook info popup, which runs sendRequest or sendInvite and reports back through the
 * success, failure and cancel handlers here.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuPopupFBFriendSelector : MenuPopup
{
    public UIScrollView m_uiScrollView;
    private Type m_eType = Type.notDefined;
    public GameObject m_gobjFriendUserObject;
    public GameObject m_gobjGrid;
    public UIGrid m_uiGrid;
    public GameObject m_gobjLabelMessage;

    private List<FriendUserObject> m_lFriendUserObjects = new List<FriendUserObject>();
    private UserHandler m_UserHandler;
    public int m_iMaxUsersInvite = 15;

    private Scroll m_eScrollMode = Scroll.down;
    private float m_fScrollPos = 0f;
    private Transform m_transScrollView;
    private int m_iCurrentIndexTop;
    /// <summary>
    /// Size of the initial active window; the first seven objects are activated after each rebuild.
    /// </summary>
    private int m_iSameObjectsAtTimeDown = 7;
    private int m_iCurrentIndexBottom;
    /// <summary>
    /// Number of cell heights the scroll view must pass before rows are recycled.
    /// </summary>
    public int m_iElementOffsetTop = 2;
    public UIPanel m_uiPanel;
    private float m_fLastScrollViewPos;
    /// <summary>
    /// Set after a programmatic spring so the next frame's position jump is not read as user
    /// scrolling.
    /// </summary>
    private bool m_bWaitUpdateFrame = false;

    private GameObject m_gobjScrollView;

    private ShopItem.ItemID m_ItemToSend;
    private NoahUser m_currNoahUser;
    private MenuPopupFBInfo m_menuPopupFBInfo;
    
    protected override void enable()
    {
        base.enable();

        if (m_UserHandler == null || m_UserHandler != UserHandler.instance)
        {
            m_UserHandler = UserHandler.instance;
        }

        m_gobjLabelMessage.SetActive(false);

        // The list is rebuilt on every enable, so it reflects the user handler's current lists.
        updateUserList();
    }

    private void updateUserList()
    {
        for (int a = 0; a < m_lFriendUserObjects.Count; a++)
        {
            // All previous objects are destroyed first, so each rebuild starts from an empty list.
            Destroy(m_lFriendUserObjects[a].gameObject);
        }
        m_lFriendUserObjects.Clear();

        // Gift mode uses lUserList; every other type, notDefined included, uses lNonAppUsers.
        if (m_eType == Type.sendBarrelTile)
        {
            updateUserList(m_UserHandler.lUserList);
        }
        else
        {
            updateUserList(m_UserHandler.lNonAppUsers);
        }
        
    }

    private void updateUserList(List<NoahUser> _lNoahUser)
    {
        List<NoahUser> lNoahUser = _lNoahUser;

        for (int a = 0; a < lNoahUser.Count; a++)
        {
            bool bAdd = true;
            // A Facebook user whose ID already has an object, such as a duplicate in the source
            // list, updates that object instead of getting a new one.
            for (int b = 0; b < m_lFriendUserObjects.Count; b++)
            {
                if (lNoahUser[a].m_eUserType == NoahUser.eType.facebook)
                {
                    if (lNoahUser[a].m_strUserID == m_lFriendUserObjects[b].noahUser.m_strUserID)
                    {
                        m_lFriendUserObjects[b].updateUser(lNoahUser[a]);
                        m_lFriendUserObjects[b].objectSetInactive();
                        bAdd = false;
                        break;
                    }
                }

            }
            if (bAdd)
            {

                if (lNoahUser[a].m_eUserType == NoahUser.eType.facebook)
                {
                    GameObject gobjChild = NGUITools.AddChild(m_gobjGrid, m_gobjFriendUserObject);
                    FriendUserObject friendUserObj = gobjChild.GetComponent<FriendUserObject>();
                    friendUserObj.updateUser(lNoahUser[a]);
                    friendUserObj.objectSetInactive();
                    m_lFriendUserObjects.Add(friendUserObj);
                    // Names come from the source index, e.g. index 4 becomes "05UserObject".
                    gobjChild.name = (a + 1).ToString("00") + "UserObject";
                }
            }

        }

        // Activates up to the first seven objects and leaves the bottom index on the last one;
        // with four objects it ends at 3.
        for (int a = 0; a < m_iSameObjectsAtTimeDown; a++)
        {
            if (m_lFriendUserObjects.Count > a)
            {
                m_lFriendUserObjects[a].objectSetActive();
                m_iCurrentIndexBottom = a;
            }
        }

        // Counts every user in the source list, not only the Facebook users that got objects.
        if (lNoahUser.Count < 2)
        {
            m_gobjLabelMessage.SetActive(true);
        }

        m_iCurrentIndexTop = 0;


        m_uiGrid.Reposition();
        m_uiGrid.repositionNow = true;

    }

    void Update()
    {
        updateScroll();
    }

    private void updateScroll()
    {
        if (m_transScrollView == null)
        {
            m_transScrollView = m_uiScrollView.transform;
        }

        if (m_gobjScrollView == null)
        {
            m_gobjScrollView = m_uiScrollView.gameObject;
        }

        if (m_bWaitUpdateFrame)
        {
            m_bWaitUpdateFrame = false;
            return;
        }

        float fScrollViewPos = m_transScrollView.localPosition.y;
        // Negative fMove means the view's y grew since the last frame, which is treated as
        // scrolling down; positive is up, and moves within one unit either way count as steady.
        float fMove = m_fLastScrollViewPos - fScrollViewPos;
        
        m_fLastScrollViewPos = fScrollViewPos;
        if (fMove < -1f)
        {
            m_eScrollMode = Scroll.down;
            
        }
        else if (fMove > 1f)
        {
            m_eScrollMode = Scroll.up;
            
        }
        else
        {
            m_eScrollMode = Scroll.steady;
        }

        


        if (m_eScrollMode == Scroll.down)
        {
            // The window from m_iCurrentIndexTop to m_iCurrentIndexBottom holds the active
            // objects. Each pass activates the next object below, drops the top one and consumes
            // one cell of movement; e.g. cellHeight 100 and fMove -250 gives three passes. The
            // loop stops at the end of the list.
            if (fScrollViewPos >= (m_uiGrid.cellHeight * m_iElementOffsetTop))
            {
                while (fMove < 0)
                {
                    FriendUserObject foBottomNeu = (m_iCurrentIndexBottom + 1 < m_lFriendUserObjects.Count) ? m_lFriendUserObjects[m_iCurrentIndexBottom + 1] : null;

                    if (foBottomNeu)
                    {
                        foBottomNeu.objectSetActive();
                        m_iCurrentIndexBottom++;

                        m_uiGrid.repositionNow = true;
                        m_uiGrid.Reposition();
                    }
                    else
                    {
                        break;
                    }

                    if (m_lFriendUserObjects[m_iCurrentIndexTop].objectSetInactive())
                    {
                        m_uiGrid.repositionNow = true;
                        m_uiGrid.Reposition();
                        // When the top row is really removed, the view is sprung back one cell and
                        // the stored position shifted by the same amount, so the jump does not
                        // trigger another recycle.
                        SpringPanel.Begin(m_gobjScrollView, new Vector3(0f, fScrollViewPos - m_uiGrid.cellHeight, 0f), 100000f);
                        m_bWaitUpdateFrame = true;
                        m_fLastScrollViewPos -= m_uiGrid.cellHeight;
                        // The top index is clamped to the last element.
                        m_iCurrentIndexTop = (m_iCurrentIndexTop + 1 < m_lFriendUserObjects.Count) ? m_iCurrentIndexTop + 1 : m_lFriendUserObjects.Count - 1;
                    }

                    fMove += m_uiGrid.cellHeight;
                }
            }
        }
        else if (m_eScrollMode == Scroll.up)
        {
            // Mirror of the downward case: restores the row above the window and drops the bottom
            // one, one cell of movement per pass, stopping at the first element.
            if (fScrollViewPos <= (m_uiGrid.cellHeight * m_iElementOffsetTop))
            {
                while (fMove > 0)
                {
                    FriendUserObject foTopNeu = (m_iCurrentIndexTop - 1 >= 0) ? m_lFriendUserObjects[m_iCurrentIndexTop - 1] : null;
                    if (foTopNeu)
                    {
                        foTopNeu.objectSetActive();
                        m_iCurrentIndexTop--;

                        m_uiGrid.repositionNow = true;
                        m_uiGrid.Reposition();
                    }
                    else
                    {
                        break;
                    }

                    if (m_lFriendUserObjects[m_iCurrentIndexBottom].objectSetInactive())
                    {
                        m_uiGrid.repositionNow = true;
                        m_uiGrid.Reposition();
                        SpringPanel.Begin(m_gobjScrollView, new Vector3(0f, fScrollViewPos + m_uiGrid.cellHeight, 0f), 1000f);
                        m_bWaitUpdateFrame = true;
                        m_fLastScrollViewPos += m_uiGrid.cellHeight;
                        // The bottom index is clamped at 0.
                        m_iCurrentIndexBottom = (m_iCurrentIndexBottom - 1 >= 0) ? m_iCurrentIndexBottom - 1 : 0;
                    }

                    fMove -= m_uiGrid.cellHeight;
                }
            }
        }
    }

    public void showPopupFriendSelector(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition, MenuBase _parentMenu, Type _eType, ShopItem.ItemID _eItemID, int _iLastID, string _strMessage = "", System.Action _actionOnNo = null, System.Action _actionOnYes = null)
    {
        // The type is stored before the base show; updateUserList reads it to choose the source
        // list.
        m_eType = _eType;
        base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes);
        m_ItemToSend = _eItemID;
    }

    public void sendToFriend(NoahUser _noahUser)
    {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            // Kept for sendRequest, which the info popup calls later.
            m_currNoahUser = _noahUser;

            if (m_menuPopupFBInfo == null)
            {
                m_menuPopupFBInfo = MenuHandler.instance.m_menuPopupFBInfo;
            }

            if (m_eType == Type.sendBarrelTile)
            {

                // The info popup receives the result callbacks and the action delegate, and calls
                // sendRequest or sendInvite with its own Facebook callback.
                m_menuPopupFBInfo.showPopup(
                    MenuHandler.State.MenuPopupFBInfo,
                    MenuBase.MenuTransition.Forward,
                    this,
                    sendGiftSucceeded,
                    sendGiftFailed,
                    sendGiftCanceled,
                    sendRequest,
                    Localization.instance.Get("label_fb_info_sending_barrel"));
            }
            else
            {
                m_menuPopupFBInfo.showPopup(
                    MenuHandler.State.MenuPopupFBInfo,
                    MenuBase.MenuTransition.Forward,
                    this,
                    sendInviteSucceeded,
                    sendInviteFailed,
                    sendInviteCanceled,
                    sendInvite,
                    Localization.instance.Get("label_fb_info_sending_invite"));
            }
        }
    }

    private void sendRequest(Facebook.FacebookDelegate _fbDelegate)
    {
        FBHandler.instance.action(FBHandler.FBAction.GIFT_TO_USER, null, string.Empty, 0, m_currNoahUser, m_ItemToSend, _fbDelegate);
    }

    private void sendInvite(Facebook.FacebookDelegate _fbDelegate)
    {
        // Invites target no user and pass ShopItem.ItemID.COUNT as the item.
        FBHandler.instance.action(FBHandler.FBAction.INVITE, null, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);
    }

    #region SendGift
    private void sendGiftSucceeded(FBResult _fbResult)
    {
        // The gifted item's count is lowered only after Facebook reports success, indexed by the
        // item ID's enum value.
        GameState.Instance.m_listShopItemAmountLists[((int)m_ItemToSend)]--;

        UserHandler.instance.playerUser.addXP(MenuHandler.instance.m_menuPopupSendBarrelTile.m_iRecievedEXP);
        MiSingleton<ParseCommunicator>.instance.fbShareBarrelPiece(m_ItemToSend);

        MenuHandler.instance.m_menuPopupSendBarrelTile.updateVisuals();
        MenuHandler.instance.m_menuBarrel.refreshItemSelection();

        // Shows the XP reward; closing it either way closes this popup through recievedXP.
        MenuHandler.instance.m_menuPopupItem.showPopupItemSingle(MenuHandler.State.MenuPopupItem, MenuBase.MenuTransition.Forward, this, ShopItemHandler.instance.siGetShopItem(ShopItem.ItemID.DropExperienceMedium), string.Empty, recievedXP, recievedXP, LevelUpItem.Mode.singleItem);
    }

    private void recievedXP()
    {
        closePopup(null);
    }

    private void sendGiftFailed(FBResult _fbResult)
    {
        // On failure nothing is deducted; a generic error message opens over this popup.
        MenuHandler.instance.m_menuPopupMessage.showPopup(MenuHandler.State.MenuPopupMessage, MenuBase.MenuTransition.Forward, this, Localization.instance.Get("label_fb_generic_error"));
    }

    private void sendGiftCanceled()
    {
    }
    #endregion

    #region SendInvite
    private void sendInviteSucceeded(FBResult _fbResult)
    {
        Debug.Log("closePopup");
    }

    private void sendInviteFailed(FBResult _fbResult)
    {
    }

    private void sendInviteCanceled()
    {
    }
    #endregion

    #region Enums
    public enum Type
    {
        notDefined,
        sendBarrelTile,
        inviteFriends
    }

    public enum Scroll
    {
        up, down, steady, manipulated
    }
    #endregion
}
