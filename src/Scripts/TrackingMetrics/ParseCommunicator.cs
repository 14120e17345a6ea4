using UnityEngine;

/// <summary>
/// Interface to ParseHandler - Singleton Object to communicate with
/// </summary>
public class ParseCommunicator : MiSingleton<ParseCommunicator>
{
    private void Start()
    {
        // Keeps the whole game object, and with it this singleton, across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public void uiCreditsButtonClick()
    {
    }

    // Facebook Functions
    public void fbLogin()
    {

    }

    public void uiClickOnChar()
    {
    }
    public void uiClickOnBarrel()
    {
    }

    /// <summary>
    /// invite a friend
    /// </summary>
    public void fbSendInvite(int _iCount = 1)
    {
        // A count of zero or less does nothing.
        if(_iCount == 1)
        {
        }
        else
        {
            // Called once per invite sent when several go out together.
            for(int i = 0; i < _iCount; i++)
            {
            }
        }
    }

    /// <summary>
    /// someone accepted a fb-request from you and you sent him something
    /// </summary>
    public void fbMessageAccept()
    {
    }

    /// <summary>
    /// click PLAY and ask a friend for help, help him.
    /// </summary>
    public void fbInviteReturn()
    {
    }

    public void uiClickOnBackToStartMenu()
    {
    }

    public void uiClickOnPlayNoEnergy()
    {

    }

    public void shopCharBuy(ShopItem.ItemID _char)
    {
    }

    public void uiClickOnPremiumMenuMain()
    {

    }

    public void shopPremiumBuy(ShopItem.ItemID _premiumPackage)
    {
    }

    public void shopRefillEnergy()
    {
    }


    public void activatedBooster(ShopItem.ItemID _booster)
    {
    }

    public void uiClickOnRefreshBarrelBonus()
    {
    }

    public void shopRefreshBarrelBonusBuy()
    {

    }

    public void uiClickOnRandomBarrelPieces()
    {
    }

    public void shopRandomBarrelPiecesBuy(ShopItem.ItemID _randomBarrelPiecePackage)
    {
    }

    public void uiClickOnPremiumMenuBarrel()
    {
    }

    /// <summary>
    /// someone requested a barrelpiece, send one
    /// </summary>
    public void fbShareBarrelPiece(ShopItem.ItemID _barrelPiece)
    {
    }

    /// <summary>
    /// premium to fill a barrelslot
    /// </summary>
    /// <param name="_eItemID"></param>
    public void shopCompleteBarrelWithPremium(ShopItem.ItemID _eItemID)
    {
    }

    /// <summary>
    /// someone played a run
    /// </summary>
    /// <param name="_char"></param>
    /// <param name="_barrel"></param>
    /// <param name="_fFinalDistance"> you know it, yeah</param>
    /// <param name="_iPearls"></param>
    /// <param name="_iPrairieDogs"></param>
    public void playSession(ShopItem.ItemID _char, ShopItem.ItemID _barrel, float _fFinalDistance, int _iPearls, int _iPrairieDogs, bool _bContinueUsed, bool _bRunCanceled)
    {
    }

    /// <summary>
    /// noah went into a segment
    /// </summary>
    /// <param name="_bDied">if he died or not</param>
    /// <param name="_iCount">how many times</param>
    public void segmentEvent(string _strSegment, bool _bDied, int _iCount)
    {
    }

    public void tutorial(LocaText.Str _eTut)
    {
    }

    public void userLevelCurrent(int _iCurrentLevel)
    {
    }
}
