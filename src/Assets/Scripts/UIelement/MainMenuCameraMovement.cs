/*
 * Drives the main menu camera by playing or reversing paired position and rotation tweens for the
 * barrel menu and the start menu. Each trigger method flips its own flag, so successive calls
 * alternate between going forward and going back. Start passes the two anchors to the main menu's
 * button layout and then sets up the start view.
 */
using UnityEngine;

public class MainMenuCameraMovement : MiCommand 
{
	public Transform m_transAnchorChar;
	public Transform m_transAnchorBarrel;

    private static MainMenuCameraMovement m_Instance;
    public static MainMenuCameraMovement instance { get { return m_Instance; } }

    public MiTweenPos m_MiTweenPosBarrel;
    public MiTweenRot m_MiTweenRotBarrel;
    public GameObject m_gobjCamBarrelTut;

    public MiTweenPos m_MiTweenPosStart;
    public MiTweenRot m_MiTweenRotStart;
    public MiTweenPos m_MiTweenPosStartUp;
    public MiTweenRot m_MiTweenRotStartUp;
    /// <summary>
    /// Static, so it outlives each instance: only the first Start ever snaps the start tweens to
    /// their start, later ones just make the next triggerStartMenu play the StartUp tweens.
    /// </summary>
    private static bool m_bSetToStart = true;

    private bool m_bForwardBarrel = true;
    private bool m_bForwardStart = true;

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
    }

    public override void Start()
    {
        base.Start();

        MenuHandler.instance.m_menuMain.updateButtonPos(m_transAnchorChar, m_transAnchorBarrel);

        setToStartPos();
    }

    public void setToStartPos()
    {
        if (m_bSetToStart)
        {
            m_MiTweenPosStart.goStart();
            m_MiTweenRotStart.goStart();

            m_bSetToStart = false;
        }
        else
        {
            m_bForwardStart = false;
        }
    }

	public void triggerBarrelMenu(float _fOffset)
	{
		if(m_bForwardBarrel)
		{
            // Only the forward move reports completion to the barrel menu's camFinished; the
            // reverse has no callback.
            m_MiTweenPosBarrel.play(_fOffset, null, MenuHandler.instance.m_menuBarrel.camFinished);
            m_MiTweenRotBarrel.play(_fOffset);
			m_bForwardBarrel = !m_bForwardBarrel;
		}		
		else
		{
            m_MiTweenPosBarrel.reverse();
            m_MiTweenRotBarrel.reverse();
			m_bForwardBarrel = !m_bForwardBarrel;
		}
	}

    public void triggerStartMenu(float _fOffset)
    {
        if (m_bForwardStart)
        {
            m_MiTweenPosStart.play(_fOffset);
            m_MiTweenRotStart.play(_fOffset);
            m_bForwardStart = !m_bForwardStart;
        }
        else
        {
            m_MiTweenPosStartUp.play(_fOffset);
            m_MiTweenRotStartUp.play(_fOffset);
            m_bForwardStart = !m_bForwardStart;
        }
    }
}
