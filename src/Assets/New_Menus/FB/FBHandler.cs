/*
 * Wraps the Facebook SDK for the game. A lazily created singleton turns FBAction values into Graph
 * API calls, dialogs and FBRequest helpers, and each response comes back through a callback that
 * parses it with MiniJSON and updates UserHandler, FriendScores, PlayerLevel and the menus. init
 * starts FB.Init, and once setInit marks the SDK ready with a session already open, actionsOnLogin
 * fetches the name, app requests and scores. When the player is logged out, action stores a
 * pending gift or help request in the m_*Current fields and starts FB.Login with a callback that
 * replays it. Incoming requests are kept deduplicated and sorted in m_fbRequests, and
 * m_requestProcessing carries an accepted help request until requestCallback deletes it.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Specialized;

public class FBHandler
{
    /// <summary>
    /// Permission scope string handed to FB.Login whenever a logged-out action starts a login.
    /// </summary>
    private const string c_strPermissions = "email, publish_actions";

    // FB actions enum
    public enum FBAction
    {
        FEED,
        ASKFORHELP,
        GIFT,
        GIFT_HIDDEN,
        INVITE,
        GETREQUESTS,
        DELETEREQUEST,
        ACCEPTREQUEST,
        LOGIN,
        LOGOUT,
        PICTURE,
        FRIENDLIST,
        SCORESUBMIT,
        SCOREREQUEST,
        NAME,
        GIFT_TO_USER
    }

    // Our request list
    public List<FBRequest> m_fbRequests;
    /// <summary>
    /// Snapshot of the request that triggered a login while logged out; loginCallbackRequest
    /// replays it after login, and a type of NONE means nothing is pending.
    /// </summary>
    private FBRequest.FBRequestType m_requestTypeCurrent;
    private FBRequest m_requestCurrent;
    /// <summary>
    /// COUNT serves as the no-item value, matching the default of action's _itemID parameter.
    /// </summary>
    private ShopItem.ItemID m_eItemIDCurrent = ShopItem.ItemID.COUNT;
    private FacebookDelegate m_fbCallbackCurrent;
    /// <summary>
    /// Help request accepted through acceptRequest; requestCallback deletes it from Facebook unless
    /// the dialog reports cancellation, and deleteRequest clears it.
    /// </summary>
    private FBRequest m_requestProcessing;

    public static string s_strUserName;

    /// <summary>
    /// Set only by setInit, that is once FB.Init has completed, so init refuses repeated calls only
    /// from then on.
    /// </summary>
    public static bool s_bFBinit = false;

    // singleton management
    private static FBHandler s_instance;
    private FBHandler()
    {
        m_fbRequests = new List<FBRequest>();
    }

    /// <summary>
    /// Created on first access; init replaces it with a fresh instance, so requests collected by an
    /// earlier instance are dropped.
    /// </summary>
    public static FBHandler instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new FBHandler();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Starts FB.Init with setInit as its completion handler, then moves the SDK's game object
    /// under _parent so its lifetime follows that parent; if either object is missing, only a
    /// warning is logged.
    /// </summary>
    public static void init(Transform _parent)
    {
        if (s_bFBinit)
        {
            Debug.LogWarning("FB Handler already initialized, nothing to do here.");
            return;
        }

        // init singleton instance
        s_instance = new FBHandler();

        // init facebook
        FB.Init(setInit, null, null);

        // find facebook game object and move it to parent
        GameObject go = GameObject.Find("UnityFacebookSDKPlugin");

        if (go != null && _parent != null)
        {
            go.transform.parent = _parent;
        }
        else
        {
            Debug.LogWarning("Facebook gameobject could not be relocated, this will cause it to be destroyed on sceneload!");
        }
    }

    /// <summary>
    /// Completion handler of FB.Init: marks the SDK ready and, when a session already exists, runs
    /// the same post-login work as an interactive login.
    /// </summary>
    private static void setInit()
    {
        s_bFBinit = true;
        if (FB.IsLoggedIn)
        {
            actionsOnLogin();
        }
    }

    #region callback

    // general
    public static void logCallback(FBResult _result)
    {
        
    }

    // callback methods
    public void loginCallback(FBResult _result)
    {
        // actionsOnLogin checks FB.IsLoggedIn itself, so a failed or cancelled login triggers
        // nothing further.
        logCallback(_result);
        actionsOnLogin();
    }

    /// <summary>
    /// Fires three independent Graph requests (name, app requests, scores) whose results arrive
    /// later in their callbacks. The Facebook buttons are refreshed right away, before any of those
    /// answers, and each menu is null-checked so this also works before the menus exist.
    /// </summary>
    public static void actionsOnLogin()
    {
        if (FB.IsLoggedIn)
        {
            FBHandler fbHandler = instance;
            fbHandler.action(FBAction.NAME);
            fbHandler.action(FBAction.GETREQUESTS);
            fbHandler.action(FBAction.SCOREREQUEST); // friendscores

            if (MenuHandler.instance != null)
            {
                if (MenuHandler.instance.m_menuStart != null)
                {
                    MenuHandler.instance.m_menuStart.updateFBButton();
                }

                if (MenuHandler.instance.m_menuOptions != null)
                { 
                    MenuHandler.instance.m_menuOptions.updateFBButton(); 
                }
            }
        }
    }

    /// <summary>
    /// Used when FEED was asked for while logged out: after the shared login handling, the feed
    /// dialog opens only if the login succeeded.
    /// </summary>
    private void loginCallbackFeed(FBResult _result)
    {
        loginCallback(_result);
        if (FB.IsLoggedIn)
        {
            feed();
        }
    }

    /// <summary>
    /// Replays the stored request with the saved type, item and callback, then resets the type to
    /// NONE; after a failed login the snapshot stays until the next logged-out action overwrites
    /// it.
    /// </summary>
    private void loginCallbackRequest(FBResult _result)
    {
        loginCallback(_result);
        if (FB.IsLoggedIn)
        {
            FBRequest.sendRequest(m_requestTypeCurrent, m_requestCurrent, m_eItemIDCurrent, m_fbCallbackCurrent);
            m_requestTypeCurrent = FBRequest.FBRequestType.NONE;
        }
    }

    /// <summary>
    /// Reads the name from the /me response, stores it statically and registers the player with
    /// UserHandler as facebookPlayer. The object returned by addUser, not the new one, is the one
    /// checked for a picture and passed to the PICTURE action.
    /// </summary>
    private void getNameCallback(FBResult _result)
    {
        logCallback(_result);
        if (_result.Error == null)
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_result.Text);
            object value = new object();
            if (responseObject.TryGetValue("name", out value))
            {
                s_strUserName = (string)value;
                
                NoahUser FBUser = new NoahUser();
                FBUser.m_strName = s_strUserName;
                FBUser.m_strUserID = FB.UserId;
                FBUser.m_eUserType = NoahUser.eType.facebookPlayer;
                NoahUser user = UserHandler.instance.addUser(FBUser, true, false);
                
                // user profile picture
                if (user.tProfilePicture == null)
                {
                    // user id used to get user...
                    action(FBHandler.FBAction.PICTURE, null, user.m_strUserID, 0, user);
                }

                if (PlayerLevel.instance != null) { PlayerLevel.instance.refreshPlayerLevelInstant(); }
                if (FriendScores.instance != null) { FriendScores.instance.recreateHighscore(); }
            }
        }        
    }

    private void deeplinkCallback(FBResult _result)
    {
        logCallback(_result);
        string str = _result.Text;
        if (str != null)
        {
            NameValueCollection query = queryParameters(str);
            string request_id = query.Get("request_ids");
        }
    }

    /// <summary>
    /// A missing cancelled key counts as not cancelled, so a result without it deletes
    /// m_requestProcessing through DELETEREQUEST, while one with cancelled true leaves the request
    /// on Facebook. The pending reference is cleared in both cases, but it stays set on an error
    /// response.
    /// </summary>
    public void requestCallback(FBResult _result)
    {
        logCallback(_result);
        if (_result.Error == null)
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_result.Text);
            object value = new object();
            bool bCancelled = false;

            if (responseObject.TryGetValue("cancelled", out value))
            {
                bCancelled = (bool)value;
            }

            if (!bCancelled)
            {
                if (m_requestProcessing != null)
                {
                    action(FBAction.DELETEREQUEST, m_requestProcessing);
                }
            }

            m_requestProcessing = null;
        }
    }

    /// <summary>
    /// FBRequest.parseJSON parses each item of data; rejected items are logged (hidden gifts only
    /// by type name) and dropped. Accepted items are added unless equals matches one already
    /// listed, so repeated fetches add only new requests. The whole list is then re-sorted with
    /// FBRequestCompare before the main menu redraws it.
    /// </summary>
    private void getAppRequestsCallback(FBResult _result)
    {
        logCallback(_result);
        if (_result.Error == null)
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_result.Text);
            List<object> requests = (List<object>)responseObject["data"];

            for (int i = 0; i < requests.Count; i++)
            {
                FBRequest request = new FBRequest();
                
                if (request.parseJSON(requests[i]))
                {
                    // we don't want dupes on the same thing from the same friend
                    if (!m_fbRequests.Exists(item => item.equals(request)))
                    {
                        m_fbRequests.Add(request);
                    }
                    else
                    {
                        request = null;
                    }
                }
                else
                {
                    Debug.LogWarning("A request parsed to not show up in list:");
                    if(request.requestType == FBRequest.FBRequestType.HIDDENGIFT)
                    {
                        Debug.Log(FBRequest.FBRequestType.HIDDENGIFT.ToString());
                    }
                    else
                    {
                        request.logValues();
                    }

                    request = null;
                }

            }

            m_fbRequests.Sort(new FBRequest.FBRequestCompare());
            MenuHandler.instance.m_menuMain.refreshFBMessages();
        }
    }

    /// <summary>
    /// Builds a NoahUser of type facebook for each friend entry that has an id (the name is
    /// optional) and passes the whole list to updateNonAppUsers.
    /// </summary>
    private void getFriendListCallback(FBResult _result)
    {
        logCallback(_result);
        if (_result.Error == null)
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_result.Text);
            List<NoahUser> friends = new List<NoahUser>();
            List<object> requests = (List<object>)responseObject["data"];
            for (int i = 0; i < requests.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)requests[i];
                NoahUser FBUser = new NoahUser();
                object value = new object();
                if (dict.TryGetValue("name", out value))
                {
                    FBUser.m_strName = (string)value;
                }
                if (dict.TryGetValue("id", out value))
                {
                    FBUser.m_strUserID = (string)value;
                    FBUser.m_eUserType = NoahUser.eType.facebook;
                    friends.Add(FBUser);
                }
            }

            UserHandler.instance.updateNonAppUsers(friends);
        }
    }

    private void getSubmitScoreCallback(FBResult _result)
    {
        logCallback(_result);
    }

    /// <summary>
    /// Each score entry becomes a facebook user with the id and name from user plus its score. It
    /// is added to UserHandler only when application.id equals FB.AppId, and the entry whose id is
    /// FB.UserId becomes facebookPlayer. After all entries, the highscore is rebuilt and invites
    /// are checked.
    /// </summary>
    private void getScoreCallback(FBResult _result)
    {
        logCallback(_result);
        if (_result.Error == null)
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_result.Text);
            List<object> requests = (List<object>)responseObject["data"];
            for (int i = 0; i < requests.Count; i++)
            {
                NoahUser FBUser = new NoahUser();
                FBUser.m_eUserType = NoahUser.eType.facebook;

                Dictionary<string, object> dict = (Dictionary<string, object>)requests[i];
                object value = new object();
                if (dict.TryGetValue("user", out value))
                {
                    Dictionary<string, object> userInfoObject = (Dictionary<string, object>)value;
                    if (userInfoObject.TryGetValue("id", out value))
                    {
                        FBUser.m_strUserID = (string)value;
                    }
                    if (userInfoObject.TryGetValue("name", out value))
                    {
                        FBUser.m_strName = (string)value;
                    }
                }

                if (dict.TryGetValue("score", out value))
                {
                    // MiniJSON returns integers as long, and unboxing straight to int would throw
                    // InvalidCastException, so the value is unboxed as long and then narrowed.
                    FBUser.m_iScore = (int)(long)value;
                }

                // if we got score, make sure we actually are represented on the score list because of our app
                if (dict.TryGetValue("application", out value))
                {
                    Dictionary<string, object> appInfoObject = (Dictionary<string, object>)value;
                    if (appInfoObject.TryGetValue("id", out value))
                    {
                        if ((string)value == FB.AppId)
                        {
                            // user himself vs. facebook friend
                            if (FBUser.m_strUserID == FB.UserId)
                            {
                                FBUser.m_eUserType = NoahUser.eType.facebookPlayer;
                            }

                            UserHandler.instance.addUser(FBUser, false, true);
                        }
                    }
                }
            }

            if (FriendScores.instance != null) { FriendScores.instance.recreateHighscore(); }

            UserHandler.instance.checkInvites();
        }
    }

    /// <summary>
    /// Splits a query string on &amp; and =, trimming a leading ? and spaces from keys:
    /// "?request_ids=12,34&amp;x=1" gives request_ids=12,34 and x=1. Parts without = are skipped,
    /// and only the text up to a second = is kept as the value.
    /// </summary>
    private NameValueCollection queryParameters(string _strQuery)
    {
        NameValueCollection nvc = new NameValueCollection();
        string[] parameters = _strQuery.Split('&');
        foreach (string param in parameters)
        {
            string[] pair = param.Split('=');
            if (pair.Length > 1)
            {
                string key = pair[0].Trim(new char[] { '?', ' ' });
                string value = pair[1].Trim();
                nvc.Add(key, value);
            }
        }
        return nvc;
    }
    #endregion

    /// <summary>
    /// Returns the cancelled flag of a dialog result. A missing key gives false, and so do
    /// unparsable text, a non-object payload or a non-bool value, because the exception is
    /// swallowed.
    /// </summary>
    public bool bCheckIfDialogueCanceled(FBResult _fbResult)
    {
        try
        {
            Dictionary<string, object> responseObject = (Dictionary<string, object>)Json.Deserialize(_fbResult.Text);
            object value = new object();

            if (responseObject.TryGetValue("cancelled", out value))
            {
                return (bool)value;
            }
        }
        catch { }

        return false;
    }


    /// <summary>
    /// Single entry point for Facebook operations. When logged in, the action runs directly. When
    /// logged out, only LOGIN, FEED, ASKFORHELP and GIFT start FB.Login with a callback that
    /// resumes them, and every other action is ignored with a warning. PICTURE and GIFT_TO_USER
    /// dereference _user, so it must not be null for them.
    /// </summary>
    public void action(FBAction _action, FBRequest _request = null, string _id = "", int _iScore = 0, NoahUser _user = null, ShopItem.ItemID _itemID = ShopItem.ItemID.COUNT, FacebookDelegate _fbCustomCallback = null)
    {
        if (FB.IsLoggedIn)
        {
            switch (_action)
            {
                case FBAction.LOGIN:
                    // LOGIN while already logged in reads the permissions and reruns
                    // loginCallback, which refreshes the name, requests and scores.
                    FB.API("/me/permissions", HttpMethod.GET, loginCallback);
                    break;

                case FBAction.LOGOUT:
                    logout();
                    break;

                case FBAction.FEED:
                    feed();
                    break;

                case FBAction.ASKFORHELP:
                    FBRequest.sendRequest(FBRequest.FBRequestType.REQUESTFORHELP);
                    break;

                case FBAction.GIFT:
                    FBRequest.sendRequest(FBRequest.FBRequestType.GIFT, _request, _itemID, _fbCustomCallback);
                    break;
                
                case FBAction.GIFT_HIDDEN:
                    FBRequest.sendRequest(FBRequest.FBRequestType.HIDDENGIFT, _request);
                    break;

                case FBAction.INVITE:
                    FBRequest.sendRequest(FBRequest.FBRequestType.INVITE, _fbAlternativeCallback: _fbCustomCallback);
                    break;
                
                case FBAction.GETREQUESTS:
                    getAppRequests();
                    break;

                case FBAction.DELETEREQUEST:
                    deleteRequest(_request, _fbCustomCallback);
                    break;

                case FBAction.ACCEPTREQUEST:
                    acceptRequest(_request);
                    break;

                case FBAction.PICTURE:
                    requestPicture(_id, _user);
                    break;

                case FBAction.FRIENDLIST:
                    requestFriendList();
                    break;

                case FBAction.SCOREREQUEST:
                    requestScores();
                    break;

                case FBAction.SCORESUBMIT:
                    sendScore(_iScore);
                    break;

                case FBAction.NAME:
                    FB.API("/me?fields=name", HttpMethod.GET, getNameCallback);
                    break;
                
                case FBAction.GIFT_TO_USER:
                    FBRequest.sendRequest(FBRequest.FBRequestType.GIFT_TO_USER, _request, _itemID, _fbCustomCallback, _user.m_strUserID);
                    break;

                default:
                    Debug.LogWarning("No action, wrong parameter _action in FBHandler.action() call!");
                    break;
            }
        }
        else
        {
            // This local hides the loginCallback method, which is why the LOGIN case names the
            // method through this.
            FacebookDelegate loginCallback = null;
            switch (_action)
            {
                case FBAction.LOGIN:
                    if (_fbCustomCallback != null)
                    {
                        loginCallback = _fbCustomCallback;
                    }
                    else
                    {
                        loginCallback = this.loginCallback; // call again after login
                    }
                    break;

                case FBAction.FEED:
                        loginCallback = loginCallbackFeed; // call again after login
                    break;

                case FBAction.ASKFORHELP:
                        loginCallback = loginCallbackRequest; // call again after login
                        // Clearing the other snapshot fields keeps the item and callback of an
                        // earlier gift attempt out of the replayed help request.
                        m_requestTypeCurrent = FBRequest.FBRequestType.REQUESTFORHELP;
                        m_requestCurrent = null;
                        m_eItemIDCurrent = ShopItem.ItemID.COUNT;
                        m_fbCallbackCurrent = null;
                    break;

                case FBAction.GIFT:
                        loginCallback = loginCallbackRequest; // call again after login
                        m_requestTypeCurrent = FBRequest.FBRequestType.GIFT;
                        m_requestCurrent = _request;
                        m_eItemIDCurrent = _itemID;
                        m_fbCallbackCurrent = _fbCustomCallback;
                    break;

                // none of the others will really make sense when logged out

                default:
                    Debug.LogWarning("No logged-out action, wrong parameter _action in FBHandler.action() call!");
                    break;
            }

            if (loginCallback != null)
            {
                FB.Login(c_strPermissions, loginCallback);
            }
        }
    }

    #region FB_ACTION_METHODS
    /// <summary>
    /// Hands the deletion to FBRequest and drops m_requestProcessing; removal from m_fbRequests is
    /// done by deleteRequestFromList, not here.
    /// </summary>
    private void deleteRequest(FBRequest _request, FacebookDelegate _fbCallback)
    {
        if (_request == null)
        {
            Debug.LogWarning("Trying to delete NULL request");
        }

        FBRequest.deleteRequestFromFacebook(_request, _fbCallback);
        m_requestProcessing = null;
        _request = null;

        Debug.Log("delete request action called");
    }

    public void deleteRequestFromList(FBRequest _request)
    {
        m_fbRequests.Remove(_request);
        MenuHandler.instance.m_menuMain.refreshFBMessages();
    }

    /// <summary>
    /// Only help requests are remembered in m_requestProcessing, for requestCallback to delete
    /// later; _request must not be null.
    /// </summary>
    private void acceptRequest(FBRequest _request)
    {
        if(_request.requestType == FBRequest.FBRequestType.REQUESTFORHELP)
        {
            m_requestProcessing = _request;
        }

        _request.acceptRequest();
    }

    /// <summary>
    /// Clears the name and the request list before FB.Logout. FBHandler is not a MonoBehaviour, so
    /// the wait for the logout runs as a coroutine on UserHandler; logoutFinished holds the cleanup
    /// for afterwards.
    /// </summary>
    private void logout()
    {
        //set inactive
        if (FB.IsLoggedIn)
        {
            s_strUserName = null;
            m_fbRequests.Clear();

            FB.Logout(); // callback is waited for
            
            // wait for logout to finish somehow
            UserHandler.instance.StartCoroutine(UserHandler.instance.waitForLogout());
        }
    }

    /// <summary>
    /// UserHandler, PlayerLevel and FriendScores go through Unity's object truth check, but the
    /// menus are used unchecked, so MenuHandler and its menus must exist when this runs.
    /// </summary>
    public void logoutFinished()
    {
        // disable/remove FB players in userhandler etc.
        if (UserHandler.instance)
        {
            UserHandler.instance.facebookLogOut();
        }
        else
        {
            Debug.LogError("No UserHandler instance");
        }

        if (PlayerLevel.instance) { PlayerLevel.instance.refreshPlayerLevelInstant(); }

        // empty highscore
        if (FriendScores.instance)
        {
            FriendScores.instance.resetFriendScores();
        }
        else { Debug.LogError("No FriendScores instance"); }

        MenuHandler.instance.m_menuStart.updateFBButton();
        MenuHandler.instance.m_menuOptions.updateFBButton();
        MenuHandler.instance.m_menuOptions.resetVis();

        MenuHandler.instance.m_menuMain.refreshFBMessages();
    }

    //Feed der Ingames-News
    private void feed()
    {
        // Opens the feed dialog with a fixed link, texts and picture; the result is only passed to
        // logCallback.
        FB.Feed(string.Empty,
            "http://gamestudio.example",
            "Gifting Center Feed",
            "Untertitel/Kommentar",
            "Mehr Text",
            "http://www.carbotanimations.com/starcrafts/wp-content/uploads/2012/10/probemineral-150x150.gif",
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            null,
            logCallback);
    }

    private void getAppRequests()
    {
        FB.API("/me/apprequests", HttpMethod.GET, getAppRequestsCallback);
    }

    // fetch an profile image
    private void requestPicture(string _strID, NoahUser _user)
    {
        // redirect=0 makes the Graph API answer with JSON holding data.url instead of redirecting
        // to the image; the response for the 75x75 picture goes to the user's getPictureCallback.
        FB.API("/" + _strID + "/picture?redirect=0&type=normal&width=75&height=75", HttpMethod.GET, _user.getPictureCallback);
    }

    // fetch the friend list of the current user
    private void requestFriendList()
    {
        FB.API("/me/friends", HttpMethod.GET, getFriendListCallback);
    }

    // send current player score
    private void sendScore(int _iScore)
    {
        // Posts the score as a string form field, so 1200 becomes score=1200; the response is only
        // logged.
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("score", _iScore.ToString());

        FB.API("/me/scores", HttpMethod.POST, getSubmitScoreCallback, param);
    }

    // request own and friend scores
    private void requestScores()
    {
        FB.API("/" + FB.AppId + "/scores", HttpMethod.GET, getScoreCallback); // include friends and user
    }
    #endregion
}
