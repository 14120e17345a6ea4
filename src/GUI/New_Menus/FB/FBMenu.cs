/*
 * Scene component that makes itself the static instance on Awake and installs receiveGift and
 * receiveHiddenGift into FBRequest's static delegates; as written, it reports regular gifts as
 * received (true) and hidden gifts as not (false) and does nothing else.
 */
using UnityEngine;

public class FBMenu : MonoBehaviour
{
    static private FBMenu m_Instance;
    private int m_iGiftCount = 0;
    private int m_iHiddenGiftCount = 0;
    private int m_iHiddenGiftMax = 4;

    static public FBMenu instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
        FBRequest.s_delegateReceiveGiftAction = receiveGift;
        FBRequest.s_delegateReceiveHiddenGiftAction = receiveHiddenGift;
    }

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void checkRequests()
    {
    }

    private bool receiveGift(ShopItem.ItemID _eItemID)
    {
        return true;
    }

    private bool receiveHiddenGift(ShopItem.ItemID _eItemID)
    {        
        return false;
    }
}
