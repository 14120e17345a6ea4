/*
 * Player sound effects built on PlaySounds with a pool of two sources, so one serves one-shots and
 * the other is ready for loops and barrel idles. Most events play a one-shot that avoids repeating
 * the last clip, tracked for each sound in its own index field. The barrel shot sound comes from
 * BarrelSfxContainer for the current barrel skin. Power mode, game over and the kickstart loop
 * also steer MiMusic by fading layers or ducking.
 */
using UnityEngine;

public class PlayerSounds : PlaySounds
{
    public SfxInfo m_idle;
    public SfxInfo m_idleSpecial;
    private int m_iIdleSpecial;
    /// <summary>
    /// Set only through loadBarrelSounds, so barrelShot needs Awake or a later loadBarrelSounds
    /// call to have run first.
    /// </summary>
    private SfxInfo m_BarrelShot;
    public BarrelSfxContainer m_barrelSfxContainer;
    public SfxInfo m_PerfectShot;
    public SfxInfo m_NormalShot;
    public SfxInfo m_Land;
    public SfxInfo m_CollectNormal;
    public SfxInfo m_CollectPowerMode;
    public SfxInfo m_WinGriffinGame;
    public SfxInfo m_Fly;
    public SfxInfo m_Hit;
    public SfxInfo m_DeathGriffin;
    public SfxInfo m_DeathOffscreen;
    public SfxInfo m_KillerTrackBarrelFly;
    public SfxInfo m_Punch;
    public SfxInfo m_Continue;
    public SfxInfo m_Respawn;
    public SfxInfo m_GameOver;
    public SfxInfo[] m_arBarrelIdle;

    public SfxInfo m_PowerModeStart;
    public SfxInfo m_PowerModeEnd;

    public SfxInfo m_KickStartLoop;
    public SfxInfo m_KickStartStart;
    public SfxInfo m_KickStartEnd;
    public SfxInfo m_KickStartVoice;
    private AudioSource m_asKickStart;

    public SfxInfo m_DestroyTracks;

    private int m_iIdle = -1;
    private int m_iBarrelShot = -1;
    private int m_iPerfectShot = -1;
    private int m_iNormalShot = -1;
    private int m_iLand = -1;
    private int m_iCollectNormal = -1;
    private int m_iCollectPowerMode = -1;
    private int m_iBounceWall = -1;
    private int m_iFly = -1;
    private int m_iHit = -1;
    private int m_iDeathGriffin = -1;
    private int m_iDeathOffscreen = -1;
    private int m_iKillerTrackBarrelFly = -1;
    private int m_iPunch = -1;
    private int m_iDestroyTracks = -1;

    public enum SfxPlayer
    {
        destroyTracks
    }

    /// <summary>
    /// init must come first so the pool exists; the barrel sound is taken from the saved barrel
    /// skin in GameState.
    /// </summary>
    new protected void Awake()
    {
        base.Awake();
        init(2);
        loadBarrelSounds((ShopItem.ItemID)GameState.Instance.m_iBarrelSkin);
    }

    public void idle()
    {
        playOneShotNoRepeat(m_idle, ref m_iIdle);
    }

    public void specialIdle()
    {
        playOneShotNoRepeat(m_idleSpecial, ref m_iIdleSpecial);
    }

    public void barrelShot()
    {
        playOneShotNoRepeat(m_BarrelShot, ref m_iBarrelShot);
    }
    public void loadBarrelSounds(ShopItem.ItemID _eBarrel)
    {
        m_BarrelShot = m_barrelSfxContainer.getSfxInfo(_eBarrel);
    }

    public void perfectShot()
    {
        playOneShotNoRepeat(m_PerfectShot, ref m_iPerfectShot);
    }

    public void normalShot()
    {
        playOneShotNoRepeat(m_NormalShot, ref m_iNormalShot);
    }

    public void land()
    {
        playOneShotNoRepeat(m_Land, ref m_iLand);
    }

    public void collectNormal()
    {
        playOneShotNoRepeat(m_CollectNormal, ref m_iCollectNormal);
    }

    public void collectPowerMode()
    {
        playOneShotNoRepeat(m_CollectPowerMode, ref m_iCollectPowerMode);
    }

    /// <summary>
    /// The wall's SfxInfo comes from the caller, while the last-played index is shared by all
    /// walls.
    /// </summary>
    public void bounceWall(SfxInfo _bounceWall)
    {
        playOneShotNoRepeat(_bounceWall, ref m_iBounceWall);
    }

    public void winGriffinGame()
    {
        playOneShot(m_WinGriffinGame);
    }
    public void fly()
    {
        playOneShotNoRepeat(m_Fly, ref m_iFly);
    }

    /// <summary>
    /// die and hit share the hit sound, griffin and offscreen each have their own, and any other
    /// type plays nothing.
    /// </summary>
    public void die(DeathZone.Type _eType = DeathZone.Type.die)
    {
        switch(_eType)
        {
            case DeathZone.Type.die:
            case DeathZone.Type.hit:
                playOneShotNoRepeat(m_Hit, ref m_iHit);
                break;
            case DeathZone.Type.offscreen:
                playOneShotNoRepeat(m_DeathOffscreen, ref m_iDeathOffscreen);
                break;
            case DeathZone.Type.griffin:
                playOneShotNoRepeat(m_DeathGriffin, ref m_iDeathGriffin);
                break;
        }
    }

    public void killerTrackBarrelFly()
    {
        playOneShotNoRepeat(m_KillerTrackBarrelFly, ref m_iKillerTrackBarrelFly);
    }

    public void punch()
    {
        playOneShotNoRepeat(m_Punch, ref m_iPunch);
    }

    public void continueGame()
    {
        playOneShot(m_Continue);
    }
    public void respawn()
    {
        playOneShot(m_Respawn);
    }

    public void gameOver()
    {
        playOneShot(m_GameOver);
        MiMusic.instance.duck(true, 0.4f, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
    }

    /// <summary>
    /// A fresh -1 index on each call means no clip is excluded, and the returned index is
    /// discarded. Playing through the break source cuts off any barrel idle still running.
    /// </summary>
    public void barrelIdle(int _iArrayPos)
    {
        int iLastIndex = -1;
        playOneShotBreak(m_arBarrelIdle[_iArrayPos], ref iLastIndex);
    }

    /// <summary>
    /// Music layer 2 plays during power mode and layer 1 after it.
    /// </summary>
    public void powerModeLoop(bool _bOn)
    {
        if(_bOn)
        {
            playOneShot(m_PowerModeStart);
            MiMusic.instance.fadeToLayer(2);
        }else
        {
            playOneShot(m_PowerModeEnd);
            MiMusic.instance.fadeToLayer(1);
        }
    }

    public void kickStartVoice()
    {
        playOneShot(m_KickStartVoice);
    }

    public AudioSource asKickStart
    {
        get{ return m_asKickStart; }
    }

    public void kickstartStart()
    {
         playOneShot(m_KickStartStart);
         kickStartVoice();
    }
    /// <summary>
    /// Turning on restarts the loop on a free source and ducks the music. Turning off acts only
    /// while a loop is running: it plays the end sound, stops the loop and lifts the duck, so
    /// repeated offs don't play the end sound twice.
    /// </summary>
    public void kickstartLoop(bool _bOn)
    {
        if(_bOn)
        {
            if (m_asKickStart != null)
                m_asKickStart.Stop();

            MiMusic.instance.duck(true, 0.2f, MiTime.TimeMode.deltaTimeIgnoreTimeScale);

            m_asKickStart = playLoop(m_KickStartLoop);
        }else
        {
            if (m_asKickStart != null)
            {
                playOneShot(m_KickStartEnd);
                m_asKickStart.Stop();
                m_asKickStart = null;
                MiMusic.instance.duck(false, MiTime.TimeMode.deltaTimeIgnoreTimeScale);
            }
        }
    }

    /// <summary>
    /// Stops the kickstart loop without playing its end sound or changing the music duck.
    /// </summary>
    public void stopAllLoops()
    {
        if(m_asKickStart != null)
        {
            m_asKickStart.Stop();
            m_asKickStart = null;
        }
    }

    /// <summary>
    /// Dispatch by enum for callers that choose a player sound by value; destroyTracks is the only
    /// case.
    /// </summary>
    public void playSfxPlayer(SfxPlayer _eSfxPlayer)
    {
        switch (_eSfxPlayer)
        {
            case SfxPlayer.destroyTracks:
                destroyTracks();
                break;
            default:
                break;

        }
    }

    private void destroyTracks()
    {
        playOneShotNoRepeat(m_DestroyTracks, ref m_iDestroyTracks);

    }

    void OnDestroy()
    {
        m_BarrelShot = null;
    }
}
