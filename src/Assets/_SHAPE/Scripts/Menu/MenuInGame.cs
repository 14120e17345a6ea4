/*
 * In-game HUD menu that fades through the alpha-tween base and turns buttons, collect effects and
 * hearts into calls on the game. Start stores the pearl counter's GUI position in a static that
 * other code reads through v3Pearls. Pause and tutorial presses need this menu Active and no menu
 * transition running. Start and consumable presses need it Active and loading Finished. Collect
 * effects are picked from the collectable's kind and the special-mode flag, and the hearts are
 * shown or hidden from a health count.
 */
using UnityEngine;

public class MenuInGame : MenuTweenAlpha
{
    // **************************************** F I E L D S ***************************************
    public UILabel m_uiLabelLifes = null;
    public UILabel m_uiLabelAreaNumber = null;
    public UILabel m_uiLabelPearls = null;
    public UILabel m_uiLabelMultiplier = null;
    public UILabel m_uiLabelConsumableOne = null;
    public UIToWorldPos m_posPearls = null;
    /// <summary>
    /// Static, so every instance shares it and it can be read without a reference; it stays
    /// Vector3.zero until Start has run.
    /// </summary>
    static Vector3 s_v3Pearls = Vector3.zero;

    public UILabel m_uiLabelPauseButton = null;
    public GameObject m_goButtonStart = null;

    public GameObject[] m_arGoHearts = null;

    public UILabel m_uiLabelQADone = null;

    public ParticleSystem m_psCollect = null;
    public ParticleSystem m_psCollectPowerMode = null;
    public ParticleSystem m_psCollectSpecial = null;
    public ParticleSystem m_psCollectSpecialPowerMode = null;

    public GameObject[] m_arGoEmptyHearts = null;
    public GameObject m_psLoseHealth = null;
    public GameObject[] m_arGoHearthObjects = null;

    // ***************************** P R O P E R T I E S / I N D E X **************************

    public static Vector3 v3Pearls {
        get { return MenuInGame.s_v3Pearls; }
    }

    protected override void Start()
    {
        base.Start();
        // Projects the pearl anchor's world position to the front UI camera's viewport, then
        // converts that to bottom-left-anchored GUI coordinates.
        MenuInGame.s_v3Pearls = GUIPosHelperAnchorBottomLeft.instance.viewPortToGUIPos(MenuHandler.instance.m_goUICameraFront.camera.WorldToViewportPoint(m_posPearls.trans.position));
    }

    protected override void enable() {
        base.enable();
        m_uiLabelQADone.enabled = false;
        // Both UI cameras are switched off while in game; MenuMain.enable switches them back on.
        MenuHandler.instance.m_goUICamera3D.SetActive(false);
        MenuHandler.instance.m_goUICameraFront.SetActive(false);
        refreshConsumable();
    }

    private void refreshConsumable() {
    }

    public void enableButtonStart() {
        m_goButtonStart.SetActive(true);
    }

    public void refreshLifes() {
    }

    /// <summary>
    /// psCollect and psCollectSpecial are upgraded to their power-mode systems while
    /// SpecialBar.bSepcialMode is set, while the explicit power-mode values play those systems in
    /// either mode; any other value plays nothing.
    /// </summary>
    public void playParticleCollect(Collectable.ParticleCollect _eParticleCollect) {
        switch (_eParticleCollect) {
            case Collectable.ParticleCollect.psCollect:
                if(!SpecialBar.bSepcialMode) {
                    m_psCollect.Play();
                } else {
                    m_psCollectPowerMode.Play();
                }
                break;
            case Collectable.ParticleCollect.psCollectPowerMode:
                m_psCollectPowerMode.Play();
                break;
            case Collectable.ParticleCollect.psCollectSpecial:
                if (!SpecialBar.bSepcialMode) {
                    m_psCollectSpecial.Play();
                } else {
                    m_psCollectSpecialPowerMode.Play();
                }
                break;
            case Collectable.ParticleCollect.psCollectSpecialPowerMode:
                m_psCollectSpecialPowerMode.Play();
                break;
        }
    }

    /// <summary>
    /// Acts as a toggle. When not paused it pauses the game and all audio and opens the options
    /// menu as the pause menu. When paused with the pause menu current, it closes options back to
    /// InGame, but only once options is Active. When another menu is on top, it sends that menu
    /// onSelectBack.
    /// </summary>
    public void onSelectPause() {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition) {
            if (!GameHandler.bPaused) {
                GameHandler.instance.pauseGame();
                AudioListener.pause = true;
                MenuHandler.instance.m_menuOptions.showMenu(MenuHandler.State.MenuPause, MenuBase.MenuTransition.Forward, this);
            } else if (MenuHandler.CurrentState == MenuHandler.State.MenuPause) {
                if (MenuHandler.instance.m_menuOptions.CurrentMenuState == MenuBase.MenuState.Active) {
                    MenuHandler.instance.m_menuOptions.toggleMenu(MenuHandler.State.InGame, MenuBase.MenuTransition.Backward);
                }
            } else {
                MenuBase menu = MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);
                if (menu != null) {
                    menu.onSelectBack();
                }
            }
        }
    }

    public void showTutorail(string _strText) {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition) {
            // The popup's parent is whichever menu the current MenuHandler state maps to.
            MenuHandler.instance.m_menuPopupTutorial.showPopup(MenuHandler.State.MenuPopupDailyReward, MenuBase.MenuTransition.Forward, MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState), _strText, null, null, true, null);
        }
    }

    public void onSelectStart() {
        if (CurrentMenuState == MenuState.Active && LoadingHandler.CurrentLoadingState == LoadingHandler.LoadingState.Finished) {
            if (NoahPlayer.instance != null) {
                NoahPlayer.instance.startLevel();
                // Hiding the button once the level starts keeps it from being pressed again;
                // enableButtonStart shows it again.
                m_goButtonStart.SetActive(false);
            } else {
                Debug.LogError("Player is missing!");
            }
        }
    }

    public void onSelectConsumable01() {
        if (CurrentMenuState == MenuState.Active && LoadingHandler.CurrentLoadingState == LoadingHandler.LoadingState.Finished) {
            // Uses consumable slot 0 and then refreshes its display.
            NoahPlayer.instance.useComsumable(0);
            refreshConsumable();
        }
    }

    public void onSelectConsumable02() {
        if (CurrentMenuState == MenuState.Active && LoadingHandler.CurrentLoadingState == LoadingHandler.LoadingState.Finished) {
        }
    }

    /// <summary>
    /// The first _iCount objects are switched on and the rest off, for example 5 objects and a
    /// count of 3 gives 0-2 on and 3-4 off; a count of 0 or less hides all of them.
    /// </summary>
    public void setHealthCount(int _iCount) {
        for (int i = 0; i < m_arGoHearthObjects.Length; i++) {
            if (i < _iCount) {
                m_arGoHearthObjects[i].SetActive(true);
            } else {
                m_arGoHearthObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Heart i stays visible while i &lt; _iCount, for example with 3 hearts and a count of 2 only
    /// heart 2 hides. The lose-health effect spawns only for a heart that was still active, so
    /// repeating the same count spawns nothing new. m_arGoEmptyHearts needs at least as many
    /// entries as m_arGoHearts.
    /// </summary>
    public void refreshHearts(int _iCount) {
        for (int i = 0; i < m_arGoHearts.Length; i++) {
            if (i > _iCount - 1) {
                if(m_arGoHearts[i].activeInHierarchy) {
                    // The effect is parented under the matching empty-heart slot, so it appears
                    // where the lost heart was.
                    Transform trans = (Instantiate(m_psLoseHealth) as GameObject).transform;
                    trans.parent = m_arGoEmptyHearts[i].transform;
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.zero;
                }

                m_arGoHearts[i].SetActive(false);
            } else {
                m_arGoHearts[i].SetActive(true);
            }
        }
    }
}
