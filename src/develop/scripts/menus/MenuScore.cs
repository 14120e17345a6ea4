/*
 * Shows the end-of-run score screen as a chain of panels for pearls, distance, prairie dogs and
 * the total score. Each panel fades in and counts up, and each count's completion callback starts
 * the next panel. One CoroCount, one CoroLerp and one CoroWait drive all the timing, so jumpToEnd
 * can stop them together and write every final value at once. enable must run before each showing:
 * it zeroes the panels, rewinds the record tweens and destroys the particles spawned last time.
 * onShowFinished then spawns the player character and starts the chain. The first tap skips to the
 * end, and a later continue press, once m_bFinished is set, loads the main scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/*
 * uicontrol menu elements self describing by name.
 * 
 * update function order:
 * no specific needed find the order at menuBase::update();
*/


public class MenuScore : MenuAnimatedNGUI
{
	#region EXPOSED MEMBERS
    public UILabel              m_UILabelHighscore;
    public UILabel              m_UILabelScore;
    public UILabel              m_UILabelCalc;
    public UILabel              m_UILabelXP;
    public UILabel              m_UILabelBarrelBonus;

    /// <summary>
    /// Character instance spawned by refreshCharacter under m_transAnchorCharacter; it is destroyed
    /// and replaced on each refresh.
    /// </summary>
    private GameObject          m_goCurrentCharacter        = null;
    public Transform            m_transAnchorCharacter      = null;
    public Transform            m_transFriendScoresAnchor   = null;
    /// <summary>
    /// Set to de-DE in Awake so every "{0:n0}" number on this screen is grouped with periods, e.g.
    /// 12345 shows as "12.345".
    /// </summary>
    private CultureInfo         m_cultureInfo;

    /// <summary>
    /// Taken from the spawned character's PlayerVis and may stay null, so every use is
    /// null-checked.
    /// </summary>
    private PlayerAnim m_PlayerAnim                         = null;

    /// <summary>
    /// Record particle prefab, spawned under a highscore widget whenever a value equals its stored
    /// record.
    /// </summary>
    public GameObject m_psNewRecord;

    /// <summary>
    /// Cached from MenuHandler on the first enable; showHighscoreFinished calls it without a check,
    /// so enable must have run before the sequence ends.
    /// </summary>
    private UISounds m_uiSounds                             = null;


    /// <summary>
    /// Set on the first skip or when the sequence completes; it blocks a second jumpToEnd and,
    /// together with m_bFinished, lets onSelectContinue leave the screen.
    /// </summary>
    private bool m_bJumpToEndPressed                        = false;
    /// <summary>
    /// True once every final value is shown, by showHighscoreFinished or jumpToEnd;
    /// onSelectContinue loads the main scene only after this.
    /// </summary>
    private bool m_bFinished                                = false;
    #endregion

    #region BOXCHART MEMBERS
    /// <summary>
    /// Attached in Awake and reused for every count-up, from pearls through the daily bonus.
    /// </summary>
    private CoroCount m_coroCount                           = null;
    public UIPanel m_uiPanelPearls                          = null;
    public UILabel m_uiPearlCount                           = null;
    public TweenAlpha m_uiTweenAlphaPearls                  = null;
    public TweenAlpha m_uiTweenAlphaPeralsHighscore         = null;
    public UIWidget m_uiWidgetPeralsHighscore               = null;
    public MiTweenScale m_tweenScalePearls                  = null;

    public UIPanel m_uiPanelDistance                        = null;
    public UILabel m_uiDistance                             = null;
    public TweenAlpha m_uiTweenAlphaDistance                = null;
    public TweenAlpha m_uiTweenAlphaDistanceHighscore       = null;
    public UIWidget m_uiWidgetDistanceHighscore             = null;
    public MiTweenScale m_tweenScaleDistance                = null;

    public TweenAlpha m_uiTweenAlphaSeperator               = null;

    public UIPanel m_uiPanelDog                             = null;
    public UILabel m_uiLabelDogScore                        = null;
    public UILabel m_uiLabelDogCount                        = null;
    public TweenAlpha m_uiTweenAlphaDog                     = null;
    public TweenAlpha m_uiTweenAlphaDogHighscore            = null;
    public MiTweenScale m_tweenScaleDog                     = null;
    public UIWidget m_uiWidgetDogHighscore                  = null;

    public UIPanel m_uiPanelHighscore                       = null;
    public UILabel m_uiHighscore                            = null;
    public TweenAlpha m_uiTweenAlphaScoreHighscore          = null;
    public TweenAlpha m_uiTweenAlphaScoreHighscoreHighscore = null;
    public UIWidget m_uiWidgetScoreHighscore                = null;

    public TweenAlpha m_uiTweenAlphaHighscoreLine           = null;
    public MiTweenScale m_tweenScaleHighscore               = null;
    public GameObject m_goPSHighscoreAppeared               = null;
    
    /// <summary>
    /// Every particle instance spawned on this screen, kept so enable can destroy them before the
    /// next showing.
    /// </summary>
    private List<Transform> m_lParticleToDestroy            = new List<Transform>();
    /// <summary>
    /// One lerp shared by all the panel fades; jumpToEnd stops it.
    /// </summary>
    private CoroLerp m_coroLerp                             = new CoroLerp();
    private AnimationCurve m_animCurveLinear                = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>
    /// Duration passed to the count-ups for pearls, distance, dogs and the base score.
    /// </summary>
    public float m_fTimeCount                               = 1f;
    /// <summary>
    /// Duration passed to the daily-bonus count, which runs from the base score to the full score.
    /// </summary>
    public float m_fCountTimePerValue                       = 1.5f;

    public GameObject m_goDailyBonus                        = null;
    public TriggerGroup m_tgDeactivateDailyBonus            = null;
    public TriggerGroup m_tgActivateDailyBonus              = null;

    /// <summary>
    /// Delays the daily-bonus count by m_fWaitBeforeDailyBarrelBonus after the base score has
    /// finished counting.
    /// </summary>
    private CoroWait m_coroWait                             = new CoroWait();
    public float m_fWaitBeforeDailyBarrelBonus              = 0.8f;

    public GameObject m_gobjBarrelBonus                     = null;

    #endregion

    

    protected override void Awake()
    {
        base.Awake();
        // CoroCount is a component, so it is added to m_goThis instead of being constructed like
        // the lerp and wait helpers.
        m_coroCount = m_goThis.AddComponent<CoroCount>();
        m_cultureInfo = CultureInfo.GetCultureInfo("de-DE");
    }

    protected override void enable()
    {
        base.enable();

        // Stays hidden until showHighscoreFinished or jumpToEnd finds that the daily barrel boost
        // applied.
        m_gobjBarrelBonus.SetActive(false);

        // Both flags start false on each showing, so the first tap or continue press skips the
        // sequence instead of leaving.
        m_bFinished = false;
        m_bJumpToEndPressed = false;

        if (!m_uiSounds)
        {
            m_uiSounds = MenuHandler.instance.m_uiSounds;
        }
        m_goDailyBonus.SetActive(false);

        // The character anchor stays hidden while the menu animates in; onShowFinished turns it
        // on.
        m_transAnchorCharacter.gameObject.SetActive(false);

        MenuHandler.instance.m_goUICamera3D.SetActive(true);

        //reset boxchart panels
        m_uiPanelPearls.alpha       = 0f;
        m_uiPanelDistance.alpha     = 0f;
        m_uiPanelHighscore.alpha    = 0f;
        m_uiPanelDog.alpha          = 0f;
        m_uiWidgetPeralsHighscore.alpha = 0f;
        m_uiWidgetScoreHighscore.alpha = 0f;
        m_uiWidgetDistanceHighscore.alpha = 0f;
        m_uiWidgetDogHighscore.alpha = 0f;

        //reset content field - for export on other scene, not for animation sequence
        m_uiTweenAlphaDistance.GetComponent<UISprite>().alpha = 0f;
        m_uiTweenAlphaPearls.GetComponent<UISprite>().alpha = 0f;
        m_uiTweenAlphaScoreHighscore.GetComponent<UISprite>().alpha = 0f;
        m_uiTweenAlphaDog.GetComponent<UISprite>().alpha = 0f;

        m_uiTweenAlphaSeperator.GetComponent<UISprite>().alpha = 0f;
        m_uiTweenAlphaHighscoreLine.GetComponent<UISprite>().alpha = 0f;

        //reset highscore tween alpha
        m_uiTweenAlphaDistanceHighscore.enabled = false;
        // Each record tween is disabled, rewound and zeroed, so a record from the previous run
        // stays hidden until PlayForward is called again.
        m_uiTweenAlphaDistanceHighscore.Reset();
        m_uiTweenAlphaDistanceHighscore.alpha = 0f;

        m_uiTweenAlphaPeralsHighscore.enabled = false;
        m_uiTweenAlphaPeralsHighscore.Reset();
        m_uiTweenAlphaPeralsHighscore.alpha = 0f;

        m_uiTweenAlphaScoreHighscoreHighscore.enabled = false;
        m_uiTweenAlphaScoreHighscoreHighscore.Reset();
        m_uiTweenAlphaScoreHighscoreHighscore.alpha = 0f;

        m_uiTweenAlphaDogHighscore.enabled = false;
        m_uiTweenAlphaDogHighscore.Reset();
        m_uiTweenAlphaDogHighscore.alpha = 0f;

        // XP earned is written at once and is not counted up.
        m_UILabelXP.text = UserHandler.instance.playerUser.fXPEarned.ToString();

        //disable barrel info label till the score is shown
        m_UILabelBarrelBonus.enabled = false;

        //destroy all particles
        for (int i = m_lParticleToDestroy.Count - 1; i >= 0; i--)
        {
            // Walked backwards with a null check, so an entry whose object is already gone is
            // skipped.
            if (m_lParticleToDestroy[i] != null)
                Destroy(m_lParticleToDestroy[i].gameObject);
        }
        m_lParticleToDestroy.Clear();
        MiTime.instance.resetAll();
    }

    protected override void onShowFinished()
    {
        base.onShowFinished();

        m_transAnchorCharacter.gameObject.SetActive(true);

        // Looks up the character item from the stored skin id and spawns it before the counting
        // chain starts.
        refreshCharacter(ShopItemHandler.instance.siGetShopItem((ShopItem.ItemID)GameState.Instance.m_iPlayerSkin, ShopItemHandler.Category.Characters));

        visScore();
    }

    public void refreshHighscore(int _Score, int _iDis)
    {
        if (Score.instance)
        {
            // The run score is written only when a Score instance exists; the user's stored best
            // is always written.
            m_UILabelScore.text = string.Format(m_cultureInfo, "{0:n0}", Score.instance.iScore);
        }

        m_UILabelHighscore.text = string.Format(m_cultureInfo, "{0:n0}", UserHandler.instance.playerUser.m_iScore);
    }

    public void refreshCharacter(ShopItem _shopItem)
    {
        MenuMain menuMain = MenuHandler.instance.m_menuMain;

        // Destroy old current player present gameObject .
        if (m_goCurrentCharacter != null)
        {
            Destroy(m_goCurrentCharacter);
        }

        m_goCurrentCharacter = (GameObject)Instantiate(Resources.Load(_shopItem.m_strModelPath) as GameObject);

        // The instance is placed under the character anchor, so enable and hideMenuScore hide it
        // by toggling that anchor.
        menuMain.reparentTo(m_goCurrentCharacter.transform, m_transAnchorCharacter);

        menuMain.changeLayerTo(m_goCurrentCharacter, (int)MiLayer.UI3DMainMenu); // this shows the character above the ipad frame

        // Assumes the prefab has a PlayerVis component; its m_playerAnim may still be null.
        m_PlayerAnim = m_goCurrentCharacter.GetComponent<PlayerVis>().m_playerAnim;
        if(m_PlayerAnim != null)
        {
            m_PlayerAnim.playHigscoreIdleAnim();
        }
    }

    void LateUpdate()
    {
        // Any mouse or touch release anywhere acts as a skip while the menu is active and no
        // transition runs, and it does so once per showing.
        if (MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            if (CurrentMenuState == MenuBase.MenuState.Active)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (!m_bJumpToEndPressed)
                    {
                        m_bJumpToEndPressed = true;

                        jumpToEnd();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cuts the count-up chain short: it stops the count sound and every timer, shows all panels at
    /// full alpha, writes each final value directly, then runs showHighscoreFinished as if the
    /// chain had ended.
    /// </summary>
    private void jumpToEnd()
    {
        MenuHandler.instance.m_uiSounds.numberCount(false);
        m_coroCount.stopCoro();
        m_coroWait.stop();
        // Counting, waiting and the coroutines are stopped first, so no completion callback can
        // start another panel after the final values are written.
        StopAllCoroutines();

        m_coroLerp.stop(true);

        m_uiPanelPearls.alpha   = 1f;
        m_uiPanelDistance.alpha = 1f;
        m_uiPanelHighscore.alpha = 1f;
        m_uiPanelDog.alpha = 1f;

        m_tweenScalePearls.stop();
        m_tweenScalePearls.goStart();

        m_tweenScaleDistance.stop();
        m_tweenScaleDistance.goStart();

        m_tweenScaleHighscore.stop();
        m_tweenScaleHighscore.goStart();

        m_tweenScaleDog.stop();
        m_tweenScaleDog.goStart();

        // Fade tweens are disabled before the sprite alpha is forced to 1, so they cannot
        // overwrite that value on a later update.
        m_uiTweenAlphaDistance.enabled = false;
        m_uiTweenAlphaPearls.enabled = false;
        m_uiTweenAlphaScoreHighscore.enabled = false;
        m_uiTweenAlphaDog.enabled = false;

        m_uiTweenAlphaDistance.GetComponent<UISprite>().alpha = 1f;
        m_uiTweenAlphaPearls.GetComponent<UISprite>().alpha = 1f;
        m_uiTweenAlphaScoreHighscore.GetComponent<UISprite>().alpha = 1f;
        m_uiTweenAlphaDog.GetComponent<UISprite>().alpha = 1f;

        m_uiTweenAlphaSeperator.enabled = false;
        m_uiTweenAlphaHighscoreLine.enabled = false;

        m_uiTweenAlphaSeperator.GetComponent<UISprite>().alpha = 1f;
        m_uiTweenAlphaHighscoreLine.GetComponent<UISprite>().alpha = 1f;

        m_uiPearlCount.text     = string.Format(m_cultureInfo, "{0:n0}", Score.instance.iPearls);
        m_uiDistance.text       = string.Format(m_cultureInfo, "{0:n0}", NoahPlayer.instance.fFinalDis) + Localization.instance.Get("ing_Meters");
        m_uiHighscore.text      = "= " + string.Format(m_cultureInfo, "{0:n0}", Score.instance.iScore);

        // The dog score is the multiplier times the per-dog value, e.g. 3 × 50 gives 150.
        m_uiLabelDogScore.text  = string.Format(m_cultureInfo, "{0:n0}", Score.instance.fCurrentMulti * Score.instance.m_iPrarieDogValue);
        m_uiLabelDogCount.text  = "x" + (int)Score.instance.fCurrentMulti + ":";

        //check and handle prairie dog highscore
        if (GameState.Instance.m_iHighscorePrarieDogs < (int)Score.instance.fCurrentMulti)
        {
            GameState.Instance.m_iHighscorePrarieDogs = (int)Score.instance.fCurrentMulti;
            m_uiTweenAlphaDogHighscore.PlayForward();

        }
        if (Score.instance.iPearls == GameState.Instance.m_iHighscorePearls)
        {
            m_uiTweenAlphaPeralsHighscore.PlayForward();
        }

        if (NoahPlayer.instance.fFinalDis == GameState.Instance.m_fHighscoreDistance)
        {
            m_uiTweenAlphaDistanceHighscore.PlayForward();
        }

        // The boost flag is cleared after the barrel object is shown, so the check in
        // showHighscoreFinished no longer sees it. The daily bonus overlay is hidden because its
        // count was skipped.
        if (GameState.Instance.m_bXPBoostDailyBarrel)
        {
            m_gobjBarrelBonus.SetActive(true);
            m_goDailyBonus.SetActive(false);
            GameState.Instance.m_bXPBoostDailyBarrel = false;
        }

        showHighscoreFinished();
        m_bFinished = true;
    }

    /// <summary>
    /// The first press skips, like a tap. Once m_bFinished is set, a later press loads main_scene,
    /// hides this menu through hideMenuScore when loading completes, and has MenuHandler show the
    /// main menu after the load.
    /// </summary>
    public void onSelectContinue()
    {
        if (CurrentMenuState == MenuBase.MenuState.Active)
        {
            if (MenuHandler.CurrentState != MenuHandler.State.Transition)
            {
                if (!m_bJumpToEndPressed)
                {
                    m_bJumpToEndPressed = true;

                    jumpToEnd();
                }
                else if(m_bFinished)
                {
                    LoadingHandler.instance.load( "main_scene", hideMenuScore);
                    MenuHandler.instance.showMenuAfterLoad(MenuHandler.State.MenuMain, MenuBase.MenuTransition.Backward);
                }
            }
        }
    }

    void hideMenuScore()
    {
        m_transAnchorCharacter.gameObject.SetActive(false);
        hideMenu(MenuBase.MenuTransition.None);
    }

    #region boxchart appearance
    /// <summary>
    /// Starts the chain with the pearl panel. fadeInPearlsFinished is called right away instead of
    /// as the lerp's completion, so the count runs during the one-second fade.
    /// </summary>
    private void visScore()
    {
        MenuHandler.instance.m_uiSounds.numberCount(true);
        m_uiTweenAlphaPearls.Reset();
        m_uiTweenAlphaPearls.PlayForward();

        m_coroLerp.start(this, m_animCurveLinear, 0f, 1f, fadeInPearls, null, 1f, MiTime.TimeMode.deltaTime);

        fadeInPearlsFinished();
    }

    private void fadeInPearls(float _fValue)
    {
        m_uiPanelPearls.alpha = _fValue;
    }

    private void fadeInPearlsFinished()
    {
        // Counts from 0 to the run's pearls over m_fTimeCount, calling showPearlCount on each step
        // and fadeInPearlCountFinished with the final value.
        m_coroCount.startCount(0f, Score.instance.iPearls, showPearlCount, m_fTimeCount, 0f, fadeInPearlCountFinished);
    }

    private void showPearlCount(float _fPearls)
    {
		// Count steps are floats; rounding keeps the label whole, e.g. 41.6 shows 42.
		int iPearls = Mathf.RoundToInt(_fPearls);
        m_uiPearlCount.text = string.Format(m_cultureInfo, "{0:n0}", iPearls);
    }

    private void fadeInPearlCountFinished(float _fPearlFinalCount)
    {
        m_tweenScalePearls.play();

        // A pearl count equal to the stored pearl record marks a record. The record tween plays
        // and a particle is parented under it at the local origin and unit scale, then tracked for
        // cleanup.
        if (Score.instance.iPearls == GameState.Instance.m_iHighscorePearls)
        {
            m_uiTweenAlphaPeralsHighscore.PlayForward();

            Transform tf = ((GameObject)Instantiate(m_psNewRecord)).transform;
            tf.parent = m_uiTweenAlphaPeralsHighscore.transform;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;

            m_lParticleToDestroy.Add(tf);
        }

        // Writes the final value handed over by the counter, so the label ends on it.
        showPearlCount(_fPearlFinalCount);

        // new boxchart
        m_uiTweenAlphaDistance.Reset();
        m_uiTweenAlphaDistance.PlayForward();
        // As with pearls, the distance count starts at once while this fade is still running.
        m_coroLerp.start(this, m_animCurveLinear, 0f, 1f, fadeInDistance, null, 1f, MiTime.TimeMode.deltaTime);
        fadeInDistanceFinished();
    }

    private void fadeInDistance(float _fValue)
    {
        m_uiPanelDistance.alpha = _fValue;
    }

    private void fadeInDistanceFinished()
    {
        // The completion callback resolves to the float overload of the same name, which ends the
        // distance panel and starts the dog panel.
        m_coroCount.startCount(0f, NoahPlayer.instance.fFinalDis, showDistance, m_fTimeCount, 0f, fadeInDistanceFinished);
    }

    private void showDistance(float _fDistance)
    {
        int iDistance = Mathf.RoundToInt(_fDistance);
        // Distance text is the grouped number followed by the localized meters suffix.
        m_uiDistance.text = string.Format(m_cultureInfo, "{0:n0}", iDistance) + Localization.instance.Get("ing_Meters");
    }

    private void fadeInDistanceFinished(float _fDistance)
    {
        m_tweenScaleDistance.play();

        showDistance(_fDistance);

        if (NoahPlayer.instance.fFinalDis == GameState.Instance.m_fHighscoreDistance)
        {
            m_uiTweenAlphaDistanceHighscore.PlayForward();

            Transform tf = ((GameObject)Instantiate(m_psNewRecord)).transform;
            tf.parent = m_uiTweenAlphaDistanceHighscore.transform;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;

            m_lParticleToDestroy.Add(tf);
        }

        // The multiplier is rounded to a whole dog count, and the score counts up to that count
        // times m_iPrarieDogValue, e.g. 4 × 50 = 200.
        int iDogCount = Mathf.RoundToInt(Score.instance.fCurrentMulti);
        m_uiLabelDogCount.text = "x" + iDogCount.ToString() + ":";

        // new boxchart
        m_uiTweenAlphaDog.Reset();
        m_uiTweenAlphaDog.PlayForward();
        m_coroLerp.start(this, m_animCurveLinear, 0f, 1f, fadeInDog, null, 1f, MiTime.TimeMode.deltaTime);

        m_coroCount.startCount(0f, iDogCount * Score.instance.m_iPrarieDogValue, showDogScore, m_fTimeCount, 0f, showDogScoreFinished);
    }

    private void fadeInDog(float _fValue)
    {
        m_uiPanelDog.alpha = _fValue;
    }

    private void showDogScore(float _fValue)
    {
        m_uiLabelDogScore.text = string.Format(m_cultureInfo, "{0:n0}", Mathf.RoundToInt(_fValue));
    }

    private void showDogScoreFinished(float _fValue)
    {
        m_tweenScaleDog.play();

        m_uiLabelDogScore.text = string.Format(m_cultureInfo, "{0:n0}", Mathf.RoundToInt(_fValue));

        // The stored prairie dog record is raised in GameState here, so the comparison uses the
        // old value before overwriting it.
        if (GameState.Instance.m_iHighscorePrarieDogs < (int)Score.instance.fCurrentMulti)
        {
            GameState.Instance.m_iHighscorePrarieDogs = (int)Score.instance.fCurrentMulti;

            m_uiTweenAlphaDogHighscore.PlayForward();

            Transform tf = ((GameObject)Instantiate(m_psNewRecord)).transform;
            tf.parent = m_uiTweenAlphaDogHighscore.transform;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;

            m_lParticleToDestroy.Add(tf);
        }

        // new boxchart
        m_uiTweenAlphaScoreHighscore.Reset();
        m_uiTweenAlphaScoreHighscore.PlayForward();

        m_uiTweenAlphaSeperator.Reset();
        m_uiTweenAlphaSeperator.PlayForward();

        m_uiTweenAlphaHighscoreLine.Reset();
        m_uiTweenAlphaHighscoreLine.PlayForward();

        m_coroLerp.start(this, m_animCurveLinear, 0f, 1f, fadeInHighscore, null, 1f, MiTime.TimeMode.deltaTime);

        // The total first counts only to the score without the daily barrel multiplier;
        // checkIfDailyBonus decides whether the rest is counted afterwards.
        m_coroCount.startCount(0f, Score.instance.iScoreWithoutDailyBarrelMultiplier, showHighscore, m_fTimeCount, 0f, checkIfDailyBonus);
    }

    private void fadeInHighscore(float _fValue)
    {
        m_uiPanelHighscore.alpha = _fValue;
    }

    private void showHighscore(float _fValue)
    {
        m_uiHighscore.text = "= " + string.Format(m_cultureInfo, "{0:n0}", Mathf.RoundToInt(_fValue));
    }

    /// <summary>
    /// With the daily barrel boost, it waits m_fWaitBeforeDailyBarrelBonus before counting the
    /// bonus part; otherwise the sequence ends at once.
    /// </summary>
    private void checkIfDailyBonus(float _fValue)
    {
        if (GameState.Instance.m_bXPBoostDailyBarrel)
        {
            m_coroWait.start(this, waitDailyBonus, m_fWaitBeforeDailyBarrelBonus, MiTime.TimeMode.deltaTime);
        }
        else
        {
            showHighscoreFinished();
        }
    }

    private void waitDailyBonus()
    {
        // Shows the daily bonus visuals, then counts from the base score up to the full score.
        m_tgActivateDailyBonus.trigger();

        m_coroCount.startCount(Score.instance.iScoreWithoutDailyBarrelMultiplier, Score.instance.iScore, showHighscore, m_fCountTimePerValue, 0f, dailyBonusDone);
    }

    private void dailyBonusDone(float _fValue)
    {
        // Hides the bonus visuals and writes the final total before ending the sequence.
        m_tgDeactivateDailyBonus.trigger();
        showHighscore(_fValue);

        showHighscoreFinished();
    }

    /// <summary>
    /// Shared by every path that ends the sequence: the daily bonus, no bonus, and jumpToEnd.
    /// </summary>
    private void showHighscoreFinished()
    {
        if (GameState.Instance.m_bXPBoostDailyBarrel)
        {
            m_gobjBarrelBonus.SetActive(true);
        }

        MenuHandler.instance.m_uiSounds.numberCount(false);

        // A run score equal to the user's stored best counts as a record and gets the record
        // tween, a particle, happy sounds and the highscore animation. Any other score gets the
        // fail animation and the final-score sound.
        if (Score.instance.iScore == UserHandler.instance.playerUser.m_iScore)
        {
            m_uiTweenAlphaScoreHighscoreHighscore.PlayForward();

            Transform tf = ((GameObject)Instantiate(m_psNewRecord)).transform;
            tf.parent = m_uiTweenAlphaScoreHighscoreHighscore.transform;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;

            m_lParticleToDestroy.Add(tf);

            m_uiSounds.scoreScreenHappy(1, (ShopItem.ItemID)GameState.Instance.m_iPlayerSkin);
            m_uiSounds.scoreHighscore();
            if (m_PlayerAnim != null)
            {
                m_PlayerAnim.playScoreAnimHighscore();
            }
        }
        else
        {
            if (m_PlayerAnim != null)
            {
                m_PlayerAnim.playScoreAnimFail();
            }

            m_uiSounds.scoreScreenHappy(0, (ShopItem.ItemID)GameState.Instance.m_iPlayerSkin);
            m_uiSounds.scoreFinal();
        }

        // Setting both flags lets the next continue press leave, and stops LateUpdate from calling
        // jumpToEnd after a normal finish.
        m_bFinished = true;
        m_bJumpToEndPressed = true;

        m_tweenScaleHighscore.play();

        // The highscore particle is spawned on every finish, record or not, and tracked for
        // cleanup.
        Transform tfHighscore = ((GameObject)Instantiate(m_goPSHighscoreAppeared)).transform;
        tfHighscore.parent = m_uiHighscore.transform;
        tfHighscore.localPosition = Vector3.zero;
        tfHighscore.localScale = Vector3.one;

        m_lParticleToDestroy.Add(tfHighscore);
    }
    #endregion
}
