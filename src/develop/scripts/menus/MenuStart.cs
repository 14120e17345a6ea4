/*
 * Runs the title menu. On start it picks the localization language that matches the device
 * language, or falls back to the starting language, and switches the logo texture, language sprite
 * and default player name to match. Each button handler acts only while the menu is active and no
 * menu transition runs. The options and credits buttons toggle: they open their popup and hide the
 * logo and particles, or close it and restore them. The logo size animates through one CoroLerp,
 * and hiding this menu hands over to the main menu except on the first run.
 */
using UnityEngine;

/*
 * uicontrol menu elements self describing by name.
 * 
 * update function order:
 * no specific needed find the order at menuBase::update();
*/


public class MenuStart : MenuAnimatedNGUI
{
	#region EXPOSED MEMBERS
    /// <summary>
    /// Opened by onSelectPrivacyPolicy; a value set in the inspector replaces this initializer.
    /// </summary>
    public string m_strPrivacyPolicyURL     = "http://www.google.com";
    public GameObject m_gobjFBButton        = null;
    public GameObject m_gobjStartButton     = null;

    /// <summary>
    /// The start button's placed position and a spot 125 units lower; Awake moves the button to the
    /// lower one.
    /// </summary>
    private Vector3 m_v3HighPos;
    private Vector3 m_v3LowPos;

    public Animation m_animLogo             = null;
    public AnimationClip m_animClipIdle     = null;
    public AnimationClip m_animClipClick    = null;

    public Material m_matTitle              = null;
    /// <summary>
    /// Indexed by Localization.iLangIndex, so it needs one texture per language, in the same order.
    /// </summary>
    public Texture[] m_arTexTitle           = null;

    public UISprite m_uiSpriteLanguage      = null;
    /// <summary>
    /// Indexed the same way as m_arTexTitle, one sprite name per language.
    /// </summary>
    public string[] m_arStrLanguageSprites  = null;

    public Transform m_transLogo            = null;
    /// <summary>
    /// Curve the logo scale follows in scaleLogo(bool).
    /// </summary>
    public AnimationCurve m_acLogo          = null;
    private CoroLerp m_coroLerp             = null;

    /// <summary>
    /// Switched on and off as a group by enableParticles.
    /// </summary>
    public GameObject[] m_arParticlesToDeactivate;
    #endregion

    protected override void Awake()
    {
        base.Awake();

        m_coroLerp = new CoroLerp();

        if (m_gobjStartButton)
        {
            m_v3HighPos = m_gobjStartButton.transform.localPosition;
            m_v3LowPos = new Vector3(m_v3HighPos.x, m_v3HighPos.y - 125f, m_v3HighPos.z);
            m_gobjStartButton.transform.localPosition = m_v3LowPos;
        }

        if (m_gobjFBButton)
        {
            m_gobjFBButton.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();

        Localization localization = Localization.instance;

        // The device language as a lowercase enum name, e.g. "german"; it matches only if a
        // localization language has exactly that name.
        string strCurrentLanguage = Application.systemLanguage.ToString().ToLower();
        bool bLanguageAvailable = false;

        // check for available system languages
        for (int i = 0; i < localization.languages.Length; i++)
        {
            if (localization.languages[i].name == strCurrentLanguage)
            {
                bLanguageAvailable = true;
                break;
            }
        }

        // set current language
        if (bLanguageAvailable)
        {
            localization.currentLanguage = strCurrentLanguage;
        }
        else
        {
            localization.currentLanguage = localization.startingLanguage;
        }

        // set localized logo texture
        setLogoTexture();

        // set localized language sprite
        setLanguageSprite();

        //set localized text for user name
        setUserNameLoca();
    }

    private void setLogoTexture()
    {
        // Throws if the array has fewer entries than the current language index.
        m_matTitle.mainTexture = m_arTexTitle[Localization.instance.iLangIndex];
    }

    private void setLanguageSprite()
    {
        m_uiSpriteLanguage.spriteName = m_arStrLanguageSprites[Localization.instance.iLangIndex];
    }

    //set localized text for user name
    private void setUserNameLoca()
    {
        // Each language change replaces the default player name with the localized text.
        UserHandler.instance.playerUser.m_strName = Localization.instance.Get("player_name");
    }

    public void updateFBButton()
    {
    }

    public void onSelectStart()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition && MenuHandler.CurrentState != MenuHandler.State.MenuOptions)
            {
                // On the first run, this menu hides without a transition and the main menu's
                // delayedPlay takes over; onHideFinished then skips showing the main menu.
                if (GameState.Instance.m_bFirstRun)
                {
                    hideMenu(MenuTransition.None);
                    MenuHandler.instance.m_menuMain.delayedPlay();
                }
                else
                {
                    if (MainMenuCameraMovement.instance)
                    {
                        MainMenuCameraMovement.instance.triggerStartMenu(0f);
                    }

                    UI3DHandler.instance.activate3DMenus();
                    FriendScores.instance.recreateHighscore();

                    // disable particles
                    enableParticles(false);

                    hideMenu(MenuTransition.Forward);
                }
            }
        }
    }

    protected override void enable()
    {
        base.enable();
        enableParticles(true);

        // set logo to max size
        scaleLogo(true);

        //start idle animation of logo
        if (m_animClipIdle != null)
        {
            m_animLogo.clip = m_animClipIdle;
            m_animLogo.Play();
        }

        updateFBButton();
    }

    protected override void onHideFinished()
    {
        base.onHideFinished();

        // if first run, its not required to show the main menu too
        if (!GameState.Instance.m_bFirstRun)
        {
            // Any other run shows the main menu here, after this menu has finished hiding.
            MenuHandler.instance.m_menuMain.showMenu(MenuHandler.State.MenuMain, MenuTransition.Backward, this);
        }
    }

    /// <summary>
    /// Per-step callback for the logo lerp; it applies the value to all three axes.
    /// </summary>
    private void scaleLogo(float _fValue)
    {
        m_transLogo.localScale = new Vector3(_fValue, _fValue, _fValue);
    }

    //call from button in main menu
	public void onSelectOptions()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                // Acts as a toggle: outside the options state it opens options; inside it, it
                // restores the logo and particles and backs out.
                if (MenuHandler.CurrentState != MenuHandler.State.MenuOptions)
                {
                    // disable particles
                    enableParticles(false);

                    // set logo to zero size
                    scaleLogo(false);

                    MenuHandler.instance.m_menuOptions.showOptions(MenuHandler.State.MenuOptions, MenuTransition.Forward);
                }
                else
                {
                    // enable particles
                    enableParticles(true);

                    // set logo to max size 
                    scaleLogo(true);

                    MenuHandler.instance.m_menuOptions.onSelectBack();
                }
            }
        }
    }

    /// <summary>
    /// Lerps the logo's uniform scale from its current x scale to 1 or 0 along m_acLogo over one
    /// second, calling the float overload on each step. Starting from the current scale avoids a
    /// jump when a call comes mid-animation.
    /// </summary>
    public void scaleLogo(bool _bBig)
    {
        float fEndValue = 0f;

        if (_bBig)
        {
            fEndValue = 1f;
        }

        m_coroLerp.start(this, m_acLogo, m_transLogo.localScale.x, fEndValue, scaleLogo, null, 1f, MiTime.TimeMode.deltaTime);
    }

    public void onSelectRating()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                UniRate.Instance.PromptIfNetworkAvailable();
            }
        }
    }

    public void onSelectLanguage()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                // swap lanuage
                Localization.instance.setNextLanguage();

                // set localized logo texture
                setLogoTexture();

                // set localized language sprite
                setLanguageSprite();

                // set localized text for user name
                setUserNameLoca();
            }
        }
    }

    public void onSelectFB()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                // set logo to zero size
                scaleLogo(false);

                // The popup receives the login callbacks: success goes to FBHandler, failure or
                // cancel only restore the logo, and login sends the request.
                MenuHandler.instance.m_menuPopupFBInfo.showPopup(MenuHandler.State.MenuPopupFBInfo, MenuTransition.Forward, this, FBHandler.instance.loginCallback, loginFailed, loginCanceled, login, Localization.instance.Get("label_fb_info_login"));
            }
        }
    }

    private void login(Facebook.FacebookDelegate _fbDelegate)
    {
        // Sends the login action with the popup's delegate, then restores the logo size.
        FBHandler.instance.action(FBHandler.FBAction.LOGIN, null, string.Empty, 0, null, ShopItem.ItemID.COUNT, _fbDelegate);

        // set logo to max size 
        scaleLogo(true);
    }

    private void loginFailed(FBResult _result)
    {
        // set logo to max size 
        scaleLogo(true);
    }

    private void loginCanceled()
    {
        // set logo to max size 
        scaleLogo(true);
    }

    public void onSelectCredits()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                // Toggles like the options button, but against the credits popup state.
                if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupCredits)
                {
                    // disable particles
                    enableParticles(false);

                    // set logo to zero size
                    scaleLogo(false);

                    // save data
                    MiSingleton<ParseCommunicator>.instance.uiCreditsButtonClick();

                    // show popup
                    MenuHandler.instance.m_menuPopupCredits.showPopup(MenuHandler.State.MenuPopupCredits, MenuTransition.Forward, this, string.Empty, null, null, true, null);
                }
                else
                {
                    // enable particles
                    enableParticles(true);

                    // set logo to max size 
                    scaleLogo(true);

                    MenuHandler.instance.m_menuPopupCredits.onSelectBack();
                }
            }
        }
    }

    public void onSelectLogo()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            //play click animation only if it isnt already playing and if an animation is available
            if (MenuHandler.CurrentState != MenuHandler.State.Transition && m_animClipClick && !m_animLogo.IsPlaying(m_animClipClick.name))
            {
                //play click animation
                m_animLogo.PlayQueued(m_animClipClick.name, QueueMode.PlayNow);
                // PlayNow starts the click clip at once, and the idle clip is queued to resume
                // after it.
                m_animLogo.PlayQueued(m_animClipIdle.name);
            }
        }
    }

    /// <summary>
    /// Sets every object in m_arParticlesToDeactivate active or inactive; called with no argument,
    /// it deactivates them.
    /// </summary>
    public void enableParticles(bool _bOn = false)
    {
        for (int i = 0; i < m_arParticlesToDeactivate.Length; i++ )
        {
            m_arParticlesToDeactivate[i].SetActive(_bOn);
        }
    }

    public void onSelectPrivacyPolicy()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                Debug.Log("Open external URL to show privacy policy.");

                Application.OpenURL(m_strPrivacyPolicyURL);
            }
        }
    }
}
