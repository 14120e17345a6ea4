/*
 * Lists pending Facebook requests and stored user invites as rows in an NGUI grid, and rebuilds
 * the rows each time the popup is enabled and after an accept or a failure. Picking a request
 * stores it in m_FBRequest and opens the Facebook info popup with callbacks for success, failure
 * and cancel, and these work on that stored request. On success the request is removed from the
 * handler, reported and dropped from the list. The last callback shows the received item if a
 * request is still stored. Picking an invite removes it from the game state, reports it, refreshes
 * the rows and opens the level-up popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuPopupFBMessages : MenuPopup
{
    public UIGrid m_uiGrid;
    public UILabel m_uiCustomMessageLabel;

    public GameObject m_gobjGrid;
    public GameObject m_gobjGridElement;
    public GameObject m_gobjMessagesInvite;

    /// <summary>
    /// The request picked in onSelectOk, kept so the info popup's callbacks know which request they
    /// answer; failure and cancel clear it.
    /// </summary>
    private FBRequest m_FBRequest = null;

    /// <summary>
    /// Row components made by createUpgradeSelection, kept so the next rebuild can destroy them.
    /// </summary>
    private List<FBRequestObject> m_lRequestObjects = new List<FBRequestObject>();
    private List<FBInviteObject> m_lInviteObject = new List<FBInviteObject>();

    protected override void enable()
    {
        base.enable();
        createUpgradeSelection();
    }

    public void onCheckSelectAll()
    { }

    void createUpgradeSelection()
    {
        // When not logged in, or before requests are loaded, nothing is rebuilt and the old rows
        // stay.
        if (FB.IsLoggedIn && FBHandler.instance.m_fbRequests != null)
        {
            // Old rows are destroyed before rebuilding, so each call gives one row per entry and
            // no duplicates pile up.
            for (int i = m_lRequestObjects.Count - 1; i >= 0; --i)
            {
                NGUITools.Destroy(m_lRequestObjects[i].gameObject);
            }
            m_lRequestObjects.Clear();

            List<FBRequest> rq = FBHandler.instance.m_fbRequests;

            for (int i = m_lInviteObject.Count - 1; i >= 0; --i)
            {
                NGUITools.Destroy(m_lInviteObject[i].gameObject);
            }
            m_lInviteObject.Clear();

            GameObject goReq;
            FBRequestObject requestObj;
            for (int i = 0; i < rq.Count; i++)
            {
                goReq = NGUITools.AddChild(m_gobjGrid, m_gobjGridElement);
                requestObj = goReq.GetComponent<FBRequestObject>();
                requestObj.init(rq[i]);
                m_lRequestObjects.Add(requestObj);
                // The index is zero-padded, so the third request is named 03Request.
                goReq.name = (i + 1).ToString("00") + "Request";
            }

            UserHandler userHandler = UserHandler.instance;
            GameObject goInv;
            FBInviteObject inviteObj;
            List<NoahUser> lNoahUser = GameState.Instance.m_lUserInvites;
            NoahUser noahUser;
            for (int i = 0; i < lNoahUser.Count; i++)
            {
                // Invites are looked up by user ID, and an invite whose user is not found gets no
                // row. Its number is still used, so names can skip, such as 01Invite then
                // 03Invite.
                noahUser = userHandler.getUser(lNoahUser[i].m_strUserID);
				if(noahUser != null)
				{
	                goInv = NGUITools.AddChild(m_gobjGrid, m_gobjMessagesInvite);
	                inviteObj = goInv.GetComponent<FBInviteObject>();
	                inviteObj.init(noahUser);
	                m_lInviteObject.Add(inviteObj);
	                goInv.name = (i + 1).ToString("00") + "Invite";
				}
            }

            // Lays out the grid now and also flags another layout for the grid's next update.
            m_uiGrid.Reposition();
            m_uiGrid.repositionNow = true;

            // The empty-state label shows only when there are no requests and no invite rows.
            if (rq.Count > 0 || m_lInviteObject.Count > 0)
            { 
                m_uiCustomMessageLabel.enabled = false;
            }
            else
            {
                m_uiCustomMessageLabel.enabled = true;
            }
        }
    }



    public void onSelectOk(FBRequest _fbRequest)
    {
        if (FB.IsLoggedIn)
        {
            // Cleared first, so a tap that is ignored because the popup is not active, a
            // transition is running or the info popup is already up leaves no old request behind.
            m_FBRequest = null;
            if (CurrentMenuState == MenuBase.MenuState.Active
            && MenuHandler.CurrentState != MenuHandler.State.Transition && MenuHandler.CurrentState != MenuHandler.State.MenuPopupFBInfo)
            {
                m_FBRequest = _fbRequest;

                MenuHandler.instance.m_menuPopupFBInfo.showPopup(MenuHandler.State.MenuPopupFBInfo, MenuTransition.Forward, this, new MenuPopupFBInfo.FBCallbackWithResult(recieveGiftSucceeded),
                                                                 new MenuPopupFBInfo.FBCallbackWithResult(recieveGiftFailed), new System.Action(recieveGiftCanceled), new MenuPopupFBInfo.FBInfoDelegate(AcceptRequest),
                                                                 Localization.instance.Get("label_fb_info_recieving_barrel"), new System.Action(visRecievedItemsAfterFBMenuIsClosed));

            }
        }
    }
    public void onSelectOk(NoahUser _noahUser)
    {
        // Removes every invite with this user ID. Only when at least one was removed does it
        // report, rebuild, refresh the main menu and close with showChest, so a second tap does
        // nothing.
        if (GameState.Instance.m_lUserInvites.RemoveAll(delegate(NoahUser item) { return item.m_strUserID == _noahUser.m_strUserID; }) > 0)
        {
            ParseCommunicator.instance.fbInviteReturn();
            createUpgradeSelection();
            MenuHandler.instance.m_menuMain.refreshFBMessages();
            closePopup(new Action(this.showChest));
        }
    }

    void showChest()
    {
        MenuHandler.instance.m_menuPopupLevelUp.showPopup(MenuHandler.State.MenuPopupLevelUp, MenuTransition.Forward, MenuHandler.instance.m_menuMain, string.Empty);
    }

    void visRecievedItemsAfterFBMenuIsClosed()
    {
        // Shows the item of the stored request in received-barrel-piece mode, and nothing after a
        // failure or cancel has cleared it.
        if (m_FBRequest != null)
        {
            MenuHandler.instance.m_menuPopupItem.showPopupItemSingle(MenuHandler.State.MenuPopupItem, MenuTransition.Forward, this, ShopItemHandler.instance.siGetShopItem(m_FBRequest.eItemID), string.Empty, null, null, LevelUpItem.Mode.recievedBarrelPiece);
        }
    }

    void recieveGiftSucceeded(FBResult _fbResult)
    {
        // The request leaves the handler's list before createUpgradeSelection rebuilds from that
        // list, so its row disappears.
        FBHandler.instance.deleteRequestFromList(m_FBRequest);
        ParseCommunicator.instance.fbMessageAccept();
        FBHandler.instance.action(FBHandler.FBAction.ACCEPTREQUEST, m_FBRequest);
        createUpgradeSelection();
    }
    void recieveGiftFailed(FBResult _fbResult)
    {
        m_FBRequest = null;
        createUpgradeSelection();
        MenuHandler.instance.m_menuMain.refreshFBMessages();
    }
    void recieveGiftCanceled()
    {
        m_FBRequest = null;
    }

    /// <summary>
    /// Run by the info popup. It sends DELETEREQUEST for the stored request and passes on the
    /// popup's Facebook delegate so the result goes back through it.
    /// </summary>
    void AcceptRequest(Facebook.FacebookDelegate _fbDelegate)
    {
        FBHandler.instance.action(FBHandler.FBAction.DELETEREQUEST, m_FBRequest, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);
    }

    public void onSelectAccept()
    {
        onSelectBack();
    }
}
