/*
 * Popup that loads the saved game from Google Play Games cloud storage and shows a syncing, failed
 * or succeeded state. showPopup runs the base show and then open. open resets the visuals and, on
 * this instance's first open, configures and activates Play Games with saved games enabled, then
 * calls synchCloud. synchCloud signs the user in if needed and requests the cloud save, whose
 * callbacks lead to startSuccess or cloudFailed. The static s_bCloudSync records the outcome, and
 * retry restarts the whole attempt.
 */
using System.Collections;
using UnityEngine;

public class MenuPopupCloud : MenuPopup
{
    /// <summary>
    /// Shared across instances; set true only by startSuccess and reset by noCloudSave.
    /// </summary>
    public static bool s_bCloudSync = false;
    /// <summary>
    /// Set in Awake and cleared once Play Games is activated, so the platform setup runs once per
    /// instance.
    /// </summary>
    public bool m_bFirstCallback = false;

    public GameObject m_gobjSync;
    public GameObject m_gobjFailed;
    public GameObject m_gobjSuccess;
    public GameObject m_gobjButtonOkay;
    public GameObject m_gobjButtonRetry;
    public GameObject m_gobjButtonContinue;
    public UILabel m_uiLabelCloudMessage;

    /// <summary>
    /// Tick counter for checkFileDownloaded; with 0.5 s per tick and 7 ticks it gives up after
    /// about 3.5 s.
    /// </summary>
    private int m_iCurrentTicks = 0;
    private float m_fRefreshTime = .5f;
    private int m_iMaxRefreshTicks = 7;

    protected override void Awake()
    {
        base.Awake();
        m_gobjButtonContinue.SetActive(false);
        m_gobjButtonRetry.SetActive(false);
        m_gobjButtonOkay.SetActive(false);
        m_gobjSync.SetActive(true);
        m_gobjFailed.SetActive(false);
        m_gobjSuccess.SetActive(false);
        m_bFirstCallback = true;
    }

    void open()
    {
        m_gobjButtonContinue.SetActive(false);
        m_gobjButtonRetry.SetActive(false);
        m_gobjButtonOkay.SetActive(false);
        m_gobjSync.SetActive(true);
        m_gobjFailed.SetActive(false);
        m_gobjSuccess.SetActive(false);


        m_uiLabelCloudMessage.text = Localization.instance.Get(LocaText.Str.label_message_cloud_update.ToString());


        Debug.Log("MenuPopupCloud: open(), Google section");

        // InitializeInstance and Activate run only on the first open; later opens go straight to
        // the sync.
        if (m_bFirstCallback)
        {
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config
                = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                    .EnableSavedGames()
                    .Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
            m_bFirstCallback = false;
        }

        synchCloud();
    }

    public override void showPopup(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition, MenuBase _parentMenu, string _strMessage = "", System.Action _actionOnNo = null, System.Action _actionOnYes = null, bool _bOverlayOnSelectBack = true, System.Action _actionOnBackgroundClick = null)
    {
        base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes, _bOverlayOnSelectBack, _actionOnBackgroundClick);


        open(); 
    }

    public void synchCloud()
    {
        m_uiLabelCloudMessage.text = Localization.instance.Get(LocaText.Str.label_message_cloud_update.ToString());
        m_gobjSync.SetActive(true);
        m_gobjFailed.SetActive(false);
        m_gobjSuccess.SetActive(false);


        // When not signed in, the load is requested only from the authentication callback, and a
        // failed sign-in goes straight to the failure view.
        if (!UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.localUser.Authenticate((bool bSuccess) =>
            {
                if (bSuccess)
                {
                    Debug.Log("MenuPopupCloud: Succesfully logged in");
                    
                    // The save name is GameState.getFileName(-1) plus the ".noah" suffix, the same
                    // request as the signed-in branch below.
                    CloudSaveAndroid.instance.OpenSavedGame(GameState.getFileName(-1) + ".noah", CloudSaveAndroid.eState.load, startSuccess, failDelegate);
                }
                else
                {
                    Debug.Log("MenuPopupCloud: Authentication for social platform failed");

                    cloudFailed();
                }
            }
            );

        }
        else
        {
            CloudSaveAndroid.instance.OpenSavedGame(GameState.getFileName(-1) + ".noah", CloudSaveAndroid.eState.load, startSuccess, failDelegate);
        }
    }

    /// <summary>
    /// Waits one refresh interval, then counts the attempt as failed once m_iMaxRefreshTicks is
    /// reached, or else starts another sync.
    /// </summary>
    private IEnumerator checkFileDownloaded()
    {       
        yield return new WaitForSeconds(m_fRefreshTime);


        m_iCurrentTicks++;
        if (m_iCurrentTicks >= m_iMaxRefreshTicks)
        {
            cloudFailed();
        }
        else
        {
            synchCloud();
        }
    }

    private void cloudFailed()
    {
        m_uiLabelCloudMessage.text = Localization.instance.Get(LocaText.Str.label_message_cloud_sync_fail.ToString());

        // Failure offers Continue and Retry but leaves the Okay button as it was.
        m_gobjButtonContinue.SetActive(true);
        m_gobjButtonRetry.SetActive(true);
        m_gobjSync.SetActive(false);
        m_gobjFailed.SetActive(true);
        m_gobjSuccess.SetActive(false);
    }

    public void retry()
    {
        m_gobjButtonContinue.SetActive(false);
        m_gobjButtonRetry.SetActive(false);
        m_gobjSync.SetActive(true);
        m_gobjFailed.SetActive(false);
        m_gobjSuccess.SetActive(false);
        // Resetting the tick counter gives the new attempt the full number of refresh ticks.
        m_iCurrentTicks = 0;
        synchCloud();
    }

    public void noCloudSave()
    {
        s_bCloudSync = false;
        cloudFailed();
    }

    public void startSuccess()
    {
        s_bCloudSync = true;

        m_uiLabelCloudMessage.text = Localization.instance.Get(LocaText.Str.label_message_cloud_sync_success.ToString());

        m_gobjButtonContinue.SetActive(false);
        m_gobjButtonRetry.SetActive(false);
        m_gobjButtonOkay.SetActive(true);
        m_gobjSync.SetActive(false);
        m_gobjFailed.SetActive(false);
        m_gobjSuccess.SetActive(true);
    }

    public void failDelegate()
    {
        cloudFailed();
    }

    
}
