/*
 * Fills a bar from delayed increments and, once it is full, runs a timed special mode during which
 * the bar drains. increaseBarDelayed starts a coroutine that waits c_fDelay seconds and then adds
 * to the clamped fill. Reaching full sets the shared flag, starts m_clSepcialTime, and switches on
 * score special mode, glow, tutorial and sound loop. The lerp reports progress through
 * updateProgressBar and finishes in emptyBar, which resets the fill and switches everything off.
 * Awake creates the lerp and delegates, so it must run before any increase.
 */
using System.Collections;
using UnityEngine;

public class SpecialBar : MiBehaviour
{
	const float				c_fDelay	= 0.3f;

	AnimationCurve			m_acPower	= new AnimationCurve( new Keyframe[] { new Keyframe( 0.0f, 0.0f), new Keyframe( 1.0f, 1.0f)});

	CoroLerp				m_clSepcialTime;

	CoroLerp.delegateEnd	m_dEndPower;
	CoroLerp.delegateLerp	m_dLerpPower;

	public	ProgressBarSpecial	m_progressBar;
	public	GameObject			m_goGlow;
	public	ParticleSystem		m_psFill;
	
	float	m_fPowerTime = 20.0f;

	float	m_fFill;

	/// <summary>
	/// Static, so bSepcialMode can be read without an instance and is shared by every bar.
	/// </summary>
	static bool	s_bSepcialMode;
	
	// ################################################################################

	private static SpecialBar m_instance = null;

	public static SpecialBar instance
	{
		get { return m_instance; }
	}

	// ################################################################################
	
		protected override void Awake()
	{
		base.Awake();
		m_instance = this;
		
		m_goGlow.SetActive( false);
		
		m_clSepcialTime = new CoroLerp();
		m_dLerpPower = updateProgressBar;
		// emptyBar is both the lerp's end callback and a public way to end special mode early.
		m_dEndPower = emptyBar;
	}
	
	void Start()
	{
		m_progressBar.updateProgress( 0.0f, 0.0f);
	}
	
	// ################################################################################

	public float fFill
	{
		get { return m_fFill;}
		// Clamping means overshoot is lost, e.g. 0.9 + 0.3 stores 1.0, which still triggers
		// special mode.
		set { m_fFill = Mathf.Clamp01( value);}
	}

	public static bool bSepcialMode
	{
		get { return s_bSepcialMode;}
	}

	// ################################################################################
	

	public void increaseBarDelayed( float _fValue)
	{
		// Increases requested during special mode are dropped, not queued.
		if( !s_bSepcialMode)
		{
			StartCoroutine( increaseBar( _fValue));
		}
	}

	IEnumerator increaseBar( float _fValue)
	{
		yield return new WaitForSeconds( c_fDelay);

		// Checked again because special mode may have started during the delay.
		if( !s_bSepcialMode)
		{
			fFill += _fValue;
			m_progressBar.updateProgress( m_fFill, m_fFill);
			m_psFill.Play();
			
			// special on
			if( m_fFill >= 1.0f)
			{
				s_bSepcialMode = true;
				
				// The rate passed is 1/m_fPowerTime, 0.05 with the default of 20.
				m_clSepcialTime.start( this, m_acPower, 1.0f, 0.0f, m_dLerpPower, m_dEndPower, 1.0f / m_fPowerTime, MiTime.TimeMode.deltaTime);
				Score.instance.setSpecialMode( true);
				m_goGlow.SetActive( true);
				
				Tutorial.instance.display( LocaText.Str.tut_superbar, true, null, null, null);
				
				NoahPlayer.instance.m_playerVis.playerSounds.powerModeLoop( true);
			}
		}	
	}

	// ################################################################################
	
	public void pauseDecrease( bool _bPause)
	{
		// Pausing is only forwarded while special mode runs, since the lerp is idle otherwise.
		if( s_bSepcialMode)
		{
			m_clSepcialTime.pause( _bPause);
		}
	}
	
	public void updateProgressBar( float _fValue)
	{
		m_progressBar.updateProgress( _fValue, 1.0f);
	}
	
	public void emptyBar()
	{
		// Stops the lerp first so no further progress updates overwrite the empty bar.
		m_clSepcialTime.stop( false);
		
		m_fFill = 0.0f;
		m_progressBar.updateProgress( m_fFill, m_fFill);
		
		// special off
		if( s_bSepcialMode)
		{
			s_bSepcialMode = false;
			
			Score.instance.setSpecialMode( false);
			m_goGlow.SetActive( false);
			
			NoahPlayer.instance.m_playerVis.playerSounds.powerModeLoop( false);
		}
	}
}
