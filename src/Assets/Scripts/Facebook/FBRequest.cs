/*
 * Holds one app request received through the Facebook SDK and sends new ones. parseJSON copies a
 * Graph API request dictionary into the fields and decodes the custom "data" payload into a
 * request type and shop item. acceptRequest then passes the request, by type, to the static gift
 * delegates or to FBHandler actions. The static sendRequest writes that same payload, so its key
 * and value format must match what getRequestType and getItemID read back. It opens the SDK
 * request dialog, or for hidden gifts posts a form to a web endpoint. deleteRequestFromFacebook
 * removes a request by its ID, and FBRequestCompare sorts requests by creation time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook;

/// <summary>
/// Class holding the values for a facebook request 
/// </summary>
public class FBRequest
{
    #region CLASS_VARIABLES

    /// <summary>
    /// Key for the item value, used both when sendRequest writes the data payload and when
    /// getItemID reads it back.
    /// </summary>
    private const string c_strItemID = "itemid";
    /// <summary>
    /// Suffix appended to the sending user's name, so the message reads name + " asked for your
    /// help"; the gift and invite suffixes below work the same way.
    /// </summary>
    private const string c_strReqHelp = " asked for your help";
    private const string c_strReqGift = " sent a gift";
    private const string c_strReqInv = " invited you";
    private const string c_strReqHelpTitle = "Ask your friends for help";
    private const string c_strReqGiftTitle = "Send a gift to friends";
    private const string c_strReqInvTitle = "Invite your friends";
    /// <summary>
    /// Used to quote the JSON keys in the data payload that sendRequest builds.
    /// </summary>
    private const char c_charQuoteSign = '"';

    /// <summary>
    /// Describes what type of request it is
    /// </summary>
    public enum FBRequestType
    {
        /// <summary>
        /// sendRequest writes these values into the payload as plain integers (NONE 0 up to
        /// GIFT_TO_USER 5), and getRequestType casts them back, so reordering the members changes
        /// the meaning of requests already sent.
        /// </summary>
        NONE=0,
        REQUESTFORHELP,
        GIFT,
        HIDDENGIFT,
        INVITE,
        GIFT_TO_USER
    }

    private string m_strMsg;
    private string m_strSenderName;
    private string m_strSenderID;
    private string m_strData;
    private string m_strRequestID;
    private System.DateTime m_dateTime;
    private FBRequestType m_requestType;

    /// <summary>
    /// COUNT means "no item": getItemID returns it when the payload has no item key, and
    /// sendRequest writes it when no item is given.
    /// </summary>
    private ShopItem.ItemID m_eItemID = ShopItem.ItemID.COUNT;

    /// <summary>
    /// Handler for hidden gifts; acceptRequest deletes the request from Facebook only when this
    /// returns true.
    /// </summary>
    public static delegateGiftAction s_delegateReceiveHiddenGiftAction = null;

    /// <summary>
    /// Delegate for the gift action.
    /// @def return value true, if hidden gift could be given,
    /// false if hiddengift didn't work
    /// </summary>
    public delegate bool delegateGiftAction(ShopItem.ItemID _eItemID);
    /// <summary>
    /// Handler for normal gifts; acceptRequest ignores its return value.
    /// </summary>
    public static delegateGiftAction s_delegateReceiveGiftAction = null;
    #endregion


    #region GETTERS_SETTERS

    /// <summary>
    /// SenderName as string getter
    /// </summary>
    public string strSenderName
    {
        get
        {
            return m_strSenderName;
        }
    }

    /// <summary>
    /// SenderID as string getter
    /// </summary>
    public string strSenderID
    {
        get
        {
            return m_strSenderID;
        }
    }

    /// <summary>
    /// ItemID as string getter
    /// </summary>
    public ShopItem.ItemID eItemID
    {
        get
        {
            return m_eItemID;
        }
    }

    /// <summary>
    /// requestType as string getter
    /// </summary>
    public FBRequestType requestType
    {
        get
        {
            return m_requestType;
        }
    }

    #endregion

    #region METHODS
    /// <summary>
    /// Parsing facebooks jsonobject and filling their values in here, if possible
    /// </summary>
    /// <param name="_objJson">members of the request</param>
    public bool parseJSON(object _objJson)
    {
        // A missing field or a wrong app ID only clears this flag; parsing goes on, so as many
        // fields as possible are filled even when false is returned.
        bool bReturnValue = true;

        Dictionary<string, object> objJsonDict = (Dictionary<string, object>)_objJson;
        object objValueCheck = new object();

        // A request whose application ID differs from FB.AppId is rejected; if "application" has
        // no "id" at all, no check is made.
        if (objJsonDict.TryGetValue("application", out objValueCheck))
        {
            Dictionary<string, object> objAppDict = (Dictionary<string, object>)objValueCheck;
            if (objAppDict.TryGetValue("id", out objValueCheck))
            {
                string strID = (string)objValueCheck;
                if (strID != FB.AppId)
                {
                    bReturnValue = false;
                }
            }
        }
        else
        {
            bReturnValue = false;
        }


        if (objJsonDict.TryGetValue("id", out objValueCheck))
        {
            m_strRequestID = (string)objValueCheck;
        }
        else
        {
            bReturnValue = false;
        }

        if (objJsonDict.TryGetValue("data", out objValueCheck))
        {
            m_strData = (string)objValueCheck;
            Debug.Log("Data: " + m_strData);
            // The type is read first because it decides whether an item ID is read from the same
            // payload.
            m_requestType = getRequestType(m_strData);

            if (m_requestType == FBRequestType.GIFT || m_requestType == FBRequestType.GIFT_TO_USER || m_requestType == FBRequestType.HIDDENGIFT)
            {
                m_eItemID = getItemID(m_strData);
            }

            // Invites are parsed fully but always reported as false.
            if (m_requestType == FBRequestType.INVITE)
            {
                bReturnValue = false;
            }
        }
        else
        {
            bReturnValue = false;
        }

        if (objJsonDict.TryGetValue("message", out objValueCheck))
        {
            m_strMsg = (string)objValueCheck;
        }
        else
        {
            bReturnValue = false;
        }

        if (objJsonDict.TryGetValue("created_time", out objValueCheck))
        {
            // DateTime.Parse throws a FormatException on a string it cannot read; the parsed time
            // is what FBRequestCompare sorts by.
            m_dateTime = System.DateTime.Parse((string)objValueCheck);
        }
        else
        {
            bReturnValue = false;
        }

        // A hidden gift that is valid in every other respect is accepted at once through FBHandler
        // and reported as false. Its sender becomes the app itself instead of "from", and these
        // sender fields are set only after the accept action has been handed this object.
        if (bReturnValue && requestType == FBRequestType.HIDDENGIFT)
        {
            FBHandler.instance.action(FBHandler.FBAction.ACCEPTREQUEST, this);
            m_strSenderID = FB.AppId;
            m_strSenderName = "This App";

            return false;
        }

        // The sender is read only for requests that are not hidden gifts.
        if (objJsonDict.TryGetValue("from", out objValueCheck))
        {
            Dictionary<string, object> objFrom = (Dictionary<string, object>)objValueCheck;

            if (objFrom.TryGetValue("id", out objValueCheck))
            {
                m_strSenderID = (string)objValueCheck;
            }
            else
            {
                bReturnValue = false;
            }

            if (objFrom.TryGetValue("name", out objValueCheck))
            {
                m_strSenderName = (string)objValueCheck;
            }
            else
            {
                bReturnValue = false;
            }
        }
        else
        {
            bReturnValue = false;
        }

        // True only when all fields were present, the app ID (if given) matched, and the type is
        // neither INVITE nor an accepted hidden gift.
        return bReturnValue;
    }

    // fills m_eItemID value with the contents found in the data field
    public ShopItem.ItemID getItemID(string _strData)
    {
        //has to be undone, since it is done by the serializer afterwards...
        _strData = _strData.Replace("\\\"", "\"");
        // The payload is stored without braces, so "requesttype":2,"itemid":7 becomes {
        // "requesttype":2,"itemid":7 } before it is deserialized.
        _strData = "{ " + _strData + " }";

        var objDeserializedData = Json.Deserialize(_strData) as Dictionary<string, object>;

        object objContainer = new object();
        if (objDeserializedData.TryGetValue(c_strItemID, out objContainer))
        {
            // MiniJSON returns whole numbers as long, so the value is unboxed as long first;
            // casting the boxed value straight to the enum would throw InvalidCastException.
            return (ShopItem.ItemID)(long)objContainer;
        }
        else
        {
            Debug.LogWarning("No ItemID could be parsed from data");
            return ShopItem.ItemID.COUNT;
        }
    }

    // parsing requesttype from data field of facebook jsonobject
    public FBRequestType getRequestType(string _strData)
    {
        //has to be undone, since it is done by the serializer afterwards...
        _strData = _strData.Replace("\\\"", "\"");
        _strData = "{ " + _strData + " }";

        var objDeserializedData = Json.Deserialize(_strData) as Dictionary<string, object>;

        object objContainer = new object();
        // Deserialize gives null when the wrapped text is not a JSON object; the type then falls
        // back to NONE.
        if (objDeserializedData != null)
        {
            if (objDeserializedData.TryGetValue("requesttype", out objContainer))
            {
                return (FBRequestType)(long)objContainer;
            }
            else
            {
                Debug.LogWarning("No RequestType could be parsed from data");
            }
        }

        // NONE makes acceptRequest take its error branch.
        return FBRequestType.NONE;
    }

    /// <summary>
    /// Called when request gets clicked, and accepts it
    /// </summary>
    public void acceptRequest()
    {
        switch (m_requestType)
        {
            case FBRequestType.GIFT:
            case FBRequestType.GIFT_TO_USER:
                Debug.Log("Receiving gift");

                if (s_delegateReceiveGiftAction != null)
                {
                    // Passes m_eItemID, which is COUNT if no item could be parsed.
                    s_delegateReceiveGiftAction(m_eItemID);
                }
                break;

            case FBRequestType.HIDDENGIFT:
                Debug.Log("Receiving hidden gift");

                if (s_delegateReceiveHiddenGiftAction == null)
                {
                    Debug.LogWarning("No action to receive hidden gifts declared");
                    return;
                }

                // A hidden gift whose handler fails stays pending on Facebook, so it can be tried
                // again later.
                if (s_delegateReceiveHiddenGiftAction(m_eItemID) == true)
                {
                    FBHandler.instance.action(FBHandler.FBAction.DELETEREQUEST, this);
                }
                break;

            case FBRequestType.REQUESTFORHELP:
                Debug.Log("Send gift to author of help-request");
                // The help request is handed to FBHandler's gift action; sendRequest uses a passed
                // request's sender ID as the recipient.
                FBHandler.instance.action(FBHandler.FBAction.GIFT, this);

                break;

            default:
                // NONE and INVITE requests end up here.
                Debug.LogError("Default or Invite Request, something went wrong here");
                break;
        }        
    }

    // Sending Request to facebook
    public static void sendRequest(FBRequestType _requestType, FBRequest _request = null, ShopItem.ItemID _shopID = ShopItem.ItemID.COUNT, FacebookDelegate _fbAlternativeCallback = null, string _strUserID = "")
    {
        // none - error
        if (_requestType == FBRequestType.NONE)
        {
            // NONE is rejected before any message or payload is built.
            Debug.LogError("Request Type NONE, no request possible");
            return;
        }

        // default message and title
        string strMessage = FBHandler.s_strUserName;
        // Both message and title start as the user's name; every known type below replaces the
        // title.
        string strTitle = strMessage;

        // For example, GIFT with item 7 gives "requesttype":2,"itemid":7, without braces, because
        // the readers add them.
        string strData = c_charQuoteSign + "requesttype" + c_charQuoteSign + ":" + ((int)_requestType).ToString() + "," + c_charQuoteSign + c_strItemID + c_charQuoteSign + ":" + ((int)_shopID).ToString();

        string[] strTo = null;
        // When a request is passed, its sender becomes the only recipient.
        if(_request != null)
        {
            Debug.Log("Sending gift to author of help-request");
            strTo = new string[] { _request.m_strSenderID };
        }
        // The filter is sent only when no recipients are fixed; "app_users" limits the friend
        // picker to people who already use the app.
        List<string> strFilters = new List<string>() { "app_users" };
        List<string> strExcludeIDs = new List<string>();
        int? nMaxRecipients = null;

        switch (_requestType)
        {
            case FBRequestType.GIFT:
                strMessage += c_strReqGift;
                strTitle = c_strReqGiftTitle;
                // Normal gifts are limited to one recipient in the dialog.
                nMaxRecipients = 1;
                break;

            case FBRequestType.HIDDENGIFT:
                strMessage += c_strReqGift;
                strTitle = c_strReqGiftTitle;
                break;

            case FBRequestType.REQUESTFORHELP:
                strMessage += c_strReqHelp;
                strTitle = c_strReqHelpTitle;
                break;

            case FBRequestType.INVITE:
                strMessage += c_strReqInv;
                strTitle = c_strReqInvTitle;
                nMaxRecipients = null;
                // Invites go to friends who do not use the app yet.
                strFilters[0] = "app_non_users";
                break;
            case FBRequestType.GIFT_TO_USER:
                strMessage += c_strReqGift;
                strTitle = c_strReqGiftTitle;
                // Overrides any recipient taken from _request with the given user ID.
                strTo = new string[] { _strUserID };
                break;

            default:
                Debug.LogError("Default Request, something went wrong here");
                break;
        }

        // Every type except HIDDENGIFT goes through the SDK request dialog.
        if(_requestType != FBRequestType.HIDDENGIFT)
        {
            // default normal callback
            FacebookDelegate fbDelegate = FBHandler.instance.requestCallback;

            // alternative callback given?
            if(_fbAlternativeCallback != null)
            {
                // The alternative callback replaces FBHandler's default callback rather than
                // adding to it.
                fbDelegate = _fbAlternativeCallback;
            }

            FB.AppRequest(
            strMessage,
            strTo,
            strTo == null ? new List<object>(strFilters) : null,
            strExcludeIDs.ToArray(),
            nMaxRecipients,
            strData,//data
            strTitle,
            fbDelegate);
        }
        else
        {
            // Hidden gifts skip the dialog: the sender ID of _request, the message and the payload
            // are posted as form fields.
            string url = "http://noah.studio.example/fb_hidden_request.php";
            WWWForm form = new WWWForm();
            form.AddField("id", _request.m_strSenderID);
            form.AddField("msg", strMessage);
            form.AddField("data", strData);

            // The post is made only when a network is reachable; the WWW object is not kept, so
            // its result is never read.
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                WWW www = new WWW(url, form);
            }
        }
    }

    // Deletion request from facebook
    public static void deleteRequestFromFacebook(FBRequest _request, FacebookDelegate _logCallback = null)
    {
        if (_request != null)
        {
            // Sends a Graph API DELETE for the stored request ID; nothing is sent for a null
            // request.
            FB.API("/" + _request.m_strRequestID, HttpMethod.DELETE, _logCallback);
        }
    }

    /// <summary>
    /// Comparer Class for sorting requests by creation time
    /// </summary>
    public class FBRequestCompare : Comparer<FBRequest>
    {
        /// <summary>
        /// Orders requests from oldest to newest by created_time; equal times compare as 0.
        /// </summary>
        public override int Compare(FBRequest x, FBRequest y)
        {
            int iValue = x.m_dateTime.CompareTo(y.m_dateTime);

            if (iValue != 0)
                return iValue;

            return 0;
        }
    }

    /// <summary>
    /// Type, message and time, each on its own line.
    /// </summary>
    public override string ToString()
    {
        return m_requestType.ToString() + ": " + System.Environment.NewLine
        + m_strMsg + System.Environment.NewLine
        + "Time: " + m_dateTime.ToString() + System.Environment.NewLine;
    }

    /// <summary>
    /// Logging all contents as log messages
    /// </summary>
    public void logValues()
    {
        Debug.Log("Msg: " + m_strMsg);
        Debug.Log("SenderName: " + m_strSenderName);
        Debug.Log("SenderID: " + m_strSenderID);
        Debug.Log("Data: " + m_strData);
        Debug.Log("RequestID: " + m_strRequestID);
        Debug.Log("DateTime: " + m_dateTime.ToString());
        Debug.Log("RequestType: " + m_requestType.ToString());
    }

    // equals implementation.
    public bool equals(FBRequest _requestOther)
    {
        // Two requests count as equal when their Facebook request IDs match; no other field is
        // compared.
        if (m_strRequestID == _requestOther.m_strRequestID)
        {
            return true;
        }

        return false;
    }

    #endregion
}
