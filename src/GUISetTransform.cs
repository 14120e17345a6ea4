/// <summary>
/// Serves as the main menu's barrel or character anchor, chosen by m_eTransType: Awake registers
/// its transform with the main menu, and tap plays the barrel shot animation or the character's tap
/// reaction, then reports the click to ParseCommunicator when one exists. Barrel taps are ignored
/// until a timer as long as the shot clip sets the shot-finished flag again.
/// </summary>
public class GUISetTransform : MiBehaviour
{
    public enum Type
    {
        barrelTrans = 0,
        charTrans
    }

    public Type m_eTransType;

    public MiCommand m_cmdOnBarrelTap;

    PlayerVis m_playerVis = null;
    BarrelVis m_barrelVis = null;

    CoroWait m_cwFinishdShotAni;

    public UnityEngine.GameObject m_gobjBarrelSfxContainer;
    /// <summary>
    /// Blocks overlapping shots: it is cleared on each accepted barrel tap and set again by
    /// finishedShot.
    /// </summary>
    bool m_bShotFinished = true;

    protected override void Awake()
    {
        base.Awake();

        m_cwFinishdShotAni = new CoroWait();
        // Registers this transform as the anchor picked by m_eTransType and refreshes the 3D
        // visuals; this is skipped when there is no MenuHandler.
        if (MenuHandler.instance == null)
            return;

        switch (m_eTransType)
        {
            case Type.barrelTrans: MenuHandler.instance.m_menuMain.m_transAnchorBarrel = transform; MenuHandler.instance.m_menuMain.refresh3DVisuals(true); break;
            case Type.charTrans: MenuHandler.instance.m_menuMain.m_transAnchorCharacter = transform; MenuHandler.instance.m_menuMain.refresh3DVisuals(true); break;
        }
    }

    private void finishedShot()
    {
        m_bShotFinished = true;
    }

    public void tap()
    {
        switch (m_eTransType)
        {
            case Type.barrelTrans:
                // Looked up lazily among the children on first use and then cached; a tap before
                // any BarrelVis exists does nothing.
                if(!m_barrelVis)
                {
                    m_barrelVis = GetComponentInChildren<BarrelVis>();
                }
                if (m_barrelVis && m_bShotFinished)
                {
                    MenuHandler.instance.m_uiSounds.barrelPress();
                    m_bShotFinished = false;
                    m_barrelVis.playAni(BarrelVis.Anim.shot, false);
                    if(m_cmdOnBarrelTap)
                    {
                        m_cmdOnBarrelTap.trigger();
                    }
                    // Calls finishedShot after the shot clip's length in deltaTime seconds, so a
                    // 1.5 s clip blocks further taps for 1.5 s.
                    m_cwFinishdShotAni.start(this, finishedShot, m_barrelVis.m_acShot.length, MiTime.TimeMode.deltaTime);

                    if(MiSingleton<ParseCommunicator>.instance)
                    {
                        MiSingleton<ParseCommunicator>.instance.uiClickOnBarrel();
                    }
                }
                break;
            case Type.charTrans:

                if (!m_playerVis)
                {
                    m_playerVis = GetComponentInChildren<PlayerVis>();
                }
                if (m_playerVis)
                {
                    m_playerVis.m_playerAnim.tap();
                    if (MiSingleton<ParseCommunicator>.instance)
                    {
                        MiSingleton<ParseCommunicator>.instance.uiClickOnChar();
                    }
                }
                break;
        }
    }
}
