/*
 * Plays a chest's animations and sounds for opening, showing an item, closing, and feedback on
 * clicks. The click clip is picked from three by how far a click count has got toward a maximum.
 * closeChest plays the close clip and waits for its length before calling the supplied callback,
 * or calls the callback at once if there is nothing to play. The open, show, close and stop-click
 * paths each stop the after-click wait first.
 */
using UnityEngine;

public class ChestVis : MiBehaviour
{
	public MiCommand              m_triggerOnOpening;
	
	public Animation              m_Animation;
	public AnimationClip          m_acChestClick00;
	public AnimationClip          m_acChestClick01;
	public AnimationClip          m_acChestClick02;
	public AnimationClip          m_acChestOpen;
	public AnimationClip          m_acChestClose;
	public AnimationClip          m_acChestIdle;
	public AnimationClip          m_acChestShowItem;
	
	public AnimationClip[]        m_acChestInstantClick;
	
	public MiCommand              m_cmdOnClick;
	public MiCommand              m_cmdStopedClicking;
	
	private CoroWait						m_coroWaitAfterClick = new CoroWait();
	private CoroWait                        m_wcWaitChestClosed;
    private System.Action                   m_acDelegate;
    private CoroWait.delegateCall           m_wcWaitChestClosedDelegate;
	
	private float m_fPercentage;
	
	private int m_iLastClickAnimation = int.MaxValue;

	protected override void Awake()
	{
		base.Awake();
		
        // The delegate is created once here, so every close reuses it.
        m_wcWaitChestClosedDelegate     = new CoroWait.delegateCall(chestClosed);
        m_wcWaitChestClosed             = new CoroWait();
	}
    
    public void openChest()
	{
		m_coroWaitAfterClick.stop();
		
		if(m_triggerOnOpening)
		{
			m_triggerOnOpening.trigger();
		}
		
		if(m_Animation && m_acChestOpen)
		{
			m_Animation.Play(m_acChestOpen.name);
		}

		MenuHandler.instance.m_uiSounds.chestOpen();
	}
	
	public void showItem()
	{
		m_coroWaitAfterClick.stop();
		
		if(m_Animation && m_acChestShowItem)
		{
			m_Animation.CrossFade(m_acChestShowItem.name);
		}
	}

    public void closeChest(System.Action _acDelegate)
    {
		m_coroWaitAfterClick.stop();

		if(m_Animation && m_acChestClose)
		{
			MenuHandler.instance.m_uiSounds.chestClose();
			
            // The callback is kept for chestClosed to run later; a second close replaces the
            // stored callback.
            m_acDelegate  = _acDelegate;

            m_Animation.CrossFade(m_acChestClose.name);
            // The wait lasts exactly the length of the close clip, measured in delta time.
            m_wcWaitChestClosed.start(this, m_wcWaitChestClosedDelegate, m_acChestClose.length, MiTime.TimeMode.deltaTime);
		}
		else
		{
			// Without an animation or a close clip, the callback runs immediately so the caller is
			// not left waiting.
			_acDelegate();
		}
    }
    
    private void chestClosed()
    {
		m_coroWaitAfterClick.stop();
		
        if(m_acDelegate != null)
        {
            m_acDelegate();
        }
    }
	
	public void playClickAnimation(int _iCount, int _iMaxCount)
	{
		if(!m_Animation)
		{
			return;
		}
		
		m_cmdOnClick.trigger();
		
		// Float division, so a count of 2 out of 10 gives 0.2; with _iMaxCount 0 the result is
		// infinity or NaN, and both pick the third clip.
		m_fPercentage = _iCount / (float)_iMaxCount;
		
		fadeIntoClickAnimation();
	}
	
	private void fadeIntoClickAnimation()
	{
		// Up to 30% plays the first clip, up to 60% the second, and anything above that the third;
		// a missing clip leaves the current animation as it is.
		if(m_fPercentage <= .3f)
		{
			if(m_acChestClick00)
			{
				m_Animation.CrossFade(m_acChestClick00.name);
			}
		}
		else if(m_fPercentage <= .6f)
		{
			if(m_acChestClick01)
			{
				m_Animation.CrossFade(m_acChestClick01.name);
			}
		}
		else
		{
			if(m_acChestClick02)
			{
				m_Animation.CrossFade(m_acChestClick02.name);
			}
		}
	}
	
	public void stopClickAnimation()
	{
		if(!m_Animation)
		{
			return;
		}
		
		m_coroWaitAfterClick.stop();
		
		if(m_acChestIdle)
		{
			m_Animation.CrossFade(m_acChestIdle.name);
		}
		
		if(m_cmdStopedClicking)
		{
			m_cmdStopedClicking.trigger();
		}
	}
}
