/*
 * Drives a float from a start value to a target value along an AnimationCurve, one step per frame,
 * in a coroutine hosted by a MonoBehaviour the caller passes in. start either launches the
 * coroutine or, if one is still alive, stores the new arguments in m_ReRunValues and sets the
 * state to rerun, so the live loop restarts with them instead of a second coroutine starting. stop
 * and pause only change m_eState; the coroutine reacts on its next frame. After StopAllCoroutines
 * on the host, stop(true) is required, since the dead coroutine can no longer set the state back
 * to stopped and later start calls would only set rerun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroLerp
{
	public enum State
	{
		running,
		stoppedoutside,
		rerun,
		stopped,
		pause
	}

	public delegate void	delegateEnd();
	public delegate void 	delegateLerp(float _fValue);
	
	/// <summary>
	/// Arguments of the latest start call; coro reads them at the beginning of each pass.
	/// </summary>
	private struct ReRunValues
	{
		public MonoBehaviour							m_monoTarget;
		public AnimationCurve							m_animCurve;
		public float									m_fStartValue;
		public float									m_fTargetValue;
		public CoroLerp.delegateLerp					m_actionSetValue;
		public CoroLerp.delegateEnd						m_actionFinish;
		public MiTime.TimeMode							m_eTimeMode;

		public ReRunValues(
				MonoBehaviour 							_monoTarget,
				AnimationCurve 							_animCurve,
				float 									_fStartValue, 
				float 									_fTargetValue, 
				CoroLerp.delegateLerp 					_actionSetValue,
				CoroLerp.delegateEnd 					_actionFinish,
				MiTime.TimeMode							_eTimeMode = MiTime.TimeMode.deltaTime)
		{
			m_monoTarget 		= _monoTarget;
			m_animCurve 		= _animCurve;
			m_fStartValue 		= _fStartValue;
			m_fTargetValue 		= _fTargetValue;
			m_actionSetValue 	= _actionSetValue;
			m_actionFinish		= _actionFinish;
			m_eTimeMode 		= _eTimeMode;
		}
	}

	/// <summary>
	/// start treats stopped as "no coroutine alive" and launches one only then; every other state
	/// means a live coroutine will pick up changes.
	/// </summary>
	protected CoroLerp.State		m_eState 		= CoroLerp.State.stopped;
	protected MiTime.TimeMode		m_eTimeMode;

	// #################################
	// public member functions
	// #################################

	// if you start multiple coros the last one is the only one working. the other coros will only stop
	public CoroLerp.State eState
	{
		get
		{
			return m_eState;
		}
	}

	protected MiTime.TimeMode eTimeMode
	{
		get
		{
			return m_eTimeMode;
		}
	}

	/// <summary>
	/// Latest lerped value; start sets it to the value at curve time 0 before the first frame runs.
	/// </summary>
	public float fValueLerp
	{
		get
		{
			return m_fValueLerp;
		}
	}

	public float fValueCurve
	{
		get
		{
			return m_fValueCurve;
		}
		set
		{
			m_fValueCurve = value;
		}
	}

	protected float m_fValueLerp;
	private float m_fValueCurve;
	private CoroLerp.ReRunValues 				m_ReRunValues;
	/// <summary>
	/// Read by the coroutine every frame, so a new start call changes the pace of a pass that is
	/// still running.
	/// </summary>
	protected float	m_fSpeed 					= 1;

	public void start( 
	                  MonoBehaviour 			_monoTarget, 
	                  AnimationCurve 			_animCurve, 
	                  float 					_fStartValue, 
	                  float 					_fTargetValue, 
	                  CoroLerp.delegateLerp		_actionSetValue,
	                  CoroLerp.delegateEnd 		_actionFinish = null, 
	                  float						_fSpeed = 1,
	                  MiTime.TimeMode			_eTimeMode 	= MiTime.TimeMode.deltaTime)
	{
		m_fSpeed = _fSpeed;

		// Example: start 10, target 20 and a curve that is 0 at time 0 give 10 right away.
		m_fValueLerp = MiMath.LerpNoClamp( _fStartValue, _fTargetValue, _animCurve.Evaluate(0.0f));

		if( m_eState == State.stopped)
		{
			m_ReRunValues  = new ReRunValues( _monoTarget, _animCurve, _fStartValue, _fTargetValue, _actionSetValue, _actionFinish, _eTimeMode);
			_monoTarget.StartCoroutine( coro());
		}
		else
		{
			// The live coroutine (running, paused or stopping) sees rerun, leaves its loop without
			// the finish callback and starts a new pass with these values.
			m_ReRunValues  = new ReRunValues( _monoTarget, _animCurve, _fStartValue, _fTargetValue, _actionSetValue, _actionFinish, _eTimeMode);
			m_eState = CoroLerp.State.rerun;
		}
	}

	/// <summary>
	/// With true the state is set to stopped directly, as no coroutine is left to do it. Otherwise
	/// stoppedoutside makes the live coroutine end on its next frame without calling finish; when
	/// already stopped nothing changes.
	/// </summary>
	public void stop( bool _bStopAllCoroutinesWasCalledBefore = false)
	{
		if ( _bStopAllCoroutinesWasCalledBefore)
		{
			m_eState = CoroLerp.State.stopped;
		}
		else if ( m_eState != CoroLerp.State.stopped)
		{
			m_eState = CoroLerp.State.stoppedoutside;
		}
		
	}

	/// <summary>
	/// Only switches between running and pause; in any other state the call is ignored. While
	/// paused the loop keeps yielding but time does not advance.
	/// </summary>
	public void pause( bool _bPause)
	{
		if (_bPause)
		{
			if ( m_eState == CoroLerp.State.running)
			{
				m_eState = CoroLerp.State.pause;
			}
		}
		else
		{
			if ( m_eState == CoroLerp.State.pause)
			{
				m_eState = CoroLerp.State.running;
			}
		}		
	}
	
	// #################################
	// protected / private member functions
	// #################################

	private IEnumerator coro()
	{
		bool bRun = true;
		while ( bRun )
		{
			// Copies the stored arguments, so a start during this pass only changes m_ReRunValues
			// and takes effect on the next pass.
			AnimationCurve _animCurve = m_ReRunValues.m_animCurve;
			float _fStartValue = m_ReRunValues.m_fStartValue;
			float _fTargetValue = m_ReRunValues.m_fTargetValue;
			CoroLerp.delegateLerp _actionSetValue = m_ReRunValues.m_actionSetValue;
			CoroLerp.delegateEnd _actionFinish = m_ReRunValues.m_actionFinish;
			MiTime.TimeMode _eTimeMode = m_ReRunValues.m_eTimeMode;

			m_eState = CoroLerp.State.running;
			// A pass lasts until the time of the last key, so the curve needs at least one key.
			float fLength = _animCurve[ _animCurve.length-1].time;
			float fTime = 0.0f;
			// stoppedoutside or rerun end the loop; pause keeps it waiting with no time limit.
			while ((fTime < fLength && m_eState == CoroLerp.State.running) || m_eState == CoroLerp.State.pause )
			{
				if ( m_eState != CoroLerp.State.pause)
				{
					// Example: speed 2, deltaTime 0.1 and a last key at 1 give fTime 0.2, 0.4 and
					// so on, ending after about five frames; the last step can pass the final key
					// time.
					fTime += MiTime.fDeltaTime( _eTimeMode) * m_fSpeed;
					m_fValueCurve = _animCurve.Evaluate( fTime);
					m_fValueLerp = MiMath.LerpNoClamp( _fStartValue, _fTargetValue, m_fValueCurve);

					if ( _actionSetValue != null)

					{
						_actionSetValue( m_fValueLerp);
					}
				}

				yield return null;
			}

			bRun = false;

			// Only a pass that ran out of time calls finish; one ended by stop or rerun does not.
			if ( m_eState != CoroLerp.State.stoppedoutside && m_eState != CoroLerp.State.rerun && _actionFinish != null)
			{
				_actionFinish();
			}

			// rerun repeats the outer loop with the freshly stored arguments; any other end marks
			// the instance stopped.
			if ( m_eState == CoroLerp.State.rerun)
			{
				bRun = true;
			}
			else
				{
					m_eState = CoroLerp.State.stopped;
				}
		}
	}

}
