/*
 * A singleton, created on demand and kept across scene loads, merges pause, freeze and a fadeable
 * time scale through applyTimeScale, which every change calls. fRealDeltaTime caches one unscaled
 * delta per frame in static fields, and freezes and fades are timed in that unscaled time. Because
 * of this they keep running while Time.timeScale is 0. resetAll stops both coroutines, drops
 * pending freeze callbacks and returns every flag to its default.
 */
using UnityEngine;
using System;

// the game's pause and time scale keeper: it owns Time.timeScale (paused or frozen: 0, else the set time scale)
// and measures the real time between frames for the modes that ignore the time scale.
public class MiTime : MiBehaviour
{
	public enum TimeMode
	{
		deltaTime = 0,
		deltaTimeIgnoreTimeScale,
		realDeltaTimeNoPause
	}

	private static MiTime	s_instance			= null;
	private static int		s_iRealFrame		= -1;
	private static float	s_fRealTimeLast		= 0.0f;
	private static float	s_fRealDeltaTime	= 0.0f;

	private float			m_fTimeScale		= 1.0f;
	private bool			m_bPaused			= false;
	private bool			m_bFrozen			= false;
	private Action			m_actionAfterFreeze	= null;
	private CoroWait		m_cwFreeze			= new CoroWait();
	private CoroLerp		m_clTimeScale		= new CoroLerp();

	public static MiTime instance
	{
		get
		{
			// init adds the component, whose Awake sets s_instance, so the first access already
			// returns the new object.
			init();
			return s_instance;
		}
	}

	public bool bPaused
	{
		get
		{
			return m_bPaused;
		}
		set
		{
			m_bPaused = value;
			applyTimeScale();
		}
	}

	public static void init()
	{
		if (s_instance == null)
		{
			GameObject gobjTime = new GameObject("MiTime");
			DontDestroyOnLoad(gobjTime);
			gobjTime.AddComponent<MiTime>();
		}
	}

	public static float fDeltaTime(TimeMode _eTimeMode)
	{
		switch (_eTimeMode)
		{
			case TimeMode.deltaTimeIgnoreTimeScale:
				// With no instance yet, nothing counts as paused and the real delta is returned.
				if (s_instance != null && s_instance.m_bPaused)
				{
					return 0.0f;
				}
				return fRealDeltaTime();
			case TimeMode.realDeltaTimeNoPause:
				return fRealDeltaTime();
			default:
				return Time.deltaTime;
		}
	}

	private static float fRealDeltaTime()
	{
		// Only the first call in a frame measures. For example, realtime 10.50 after 10.48 gives
		// 0.02 to every caller in that frame.
		if (s_iRealFrame != Time.frameCount)
		{
			float fRealTime = Time.realtimeSinceStartup;
			// no time before the first frame, nor when the engine was started anew
			s_fRealDeltaTime = (s_iRealFrame < 0 || fRealTime < s_fRealTimeLast) ? 0.0f : fRealTime - s_fRealTimeLast;
			s_fRealTimeLast = fRealTime;
			s_iRealFrame = Time.frameCount;
		}
		return s_fRealDeltaTime;
	}

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
		fRealDeltaTime();
	}

	void Update()
	{
		fRealDeltaTime();
	}

	public void setTime(float _fTimeScale)
	{
		m_fTimeScale = _fTimeScale;
		applyTimeScale();
	}

	public void freezeGame(float _fDuration, Action _actionAfterFreeze)
	{
		m_bFrozen = true;
		// Actions from overlapping freezes are combined, so all of them run together at the next
		// unfreeze.
		m_actionAfterFreeze += _actionAfterFreeze;
		applyTimeScale();
		m_cwFreeze.start(this, unfreeze, _fDuration, TimeMode.deltaTimeIgnoreTimeScale);
	}

	public void fadeTimeScale(AnimationCurve _animCurve, float _fTargetTimeScale)
	{
		// Fades from the current scale through setTime, in deltaTimeIgnoreTimeScale time, which is
		// zero while paused.
		m_clTimeScale.start(this, _animCurve, m_fTimeScale, _fTargetTimeScale, setTime, null, 1.0f, TimeMode.deltaTimeIgnoreTimeScale);
	}

	public void resetAll()
	{
		m_cwFreeze.stop();
		m_clTimeScale.stop();
		m_actionAfterFreeze = null;
		m_bFrozen = false;
		m_bPaused = false;
		m_fTimeScale = 1.0f;
		applyTimeScale();
	}

	private void unfreeze()
	{
		m_bFrozen = false;
		applyTimeScale();

		// The field is cleared before the call, so an action that freezes again only registers a
		// new callback.
		Action actionAfterFreeze = m_actionAfterFreeze;
		m_actionAfterFreeze = null;
		if (actionAfterFreeze != null)
		{
			actionAfterFreeze();
		}
	}

	private void applyTimeScale()
	{
		// Pause or freeze overrides the scale. For example, a scale of 0.5 while frozen gives 0,
		// and unfreezing restores 0.5.
		Time.timeScale = (m_bPaused || m_bFrozen) ? 0.0f : m_fTimeScale;
	}
}
