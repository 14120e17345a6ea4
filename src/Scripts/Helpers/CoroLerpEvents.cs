/*
 * Extends CoroLerp with callbacks fired at given times along the curve: each frame the coroutine
 * advances the time, sets the lerped value and fires the next due event. It shares m_eState,
 * m_fSpeed and m_fValueLerp with the base class, so the base stop and pause control it the same
 * way. Unlike the base, a rerun starts a fresh coroutine with the stored arguments instead of
 * looping inside the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

internal class CoroLerpEvents : CoroLerp
{
	/// <summary>
	/// One callback and the curve time at which it fires; it receives the lerped value of that
	/// frame.
	/// </summary>
	public struct EventsByTime
	{
		public System.Action<float> m_action;
		public float			m_fTime;

		public EventsByTime( System.Action<float> _action, float _fTime)
		{
			m_action 		= _action;
			m_fTime 		= _fTime;
		}
	}

	/// <summary>
	/// Carries the event list as well; only filled when start finds a coroutine still alive.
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
		public List<CoroLerpEvents.EventsByTime>		m_listEventsByTimeSorted;

		public ReRunValues( 
		                   MonoBehaviour 							_monoTarget,
		                   AnimationCurve 							_animCurve, 
		                   float 									_fStartValue, 
		                   float 									_fTargetValue, 
		                   CoroLerp.delegateLerp 					_actionSetValue,
		                   List<CoroLerpEvents.EventsByTime>		_listEventsByTimeSorted, 
		                   CoroLerp.delegateEnd 					_actionFinish, 
		                   MiTime.TimeMode							_eTimeMode = MiTime.TimeMode.deltaTime)
		{
			m_monoTarget 				= _monoTarget;
			m_animCurve 				= _animCurve;
			m_fStartValue 				= _fStartValue;
			m_fTargetValue 				= _fTargetValue;
			m_actionSetValue 			= _actionSetValue;
			m_actionFinish				= _actionFinish;
			m_eTimeMode 				= _eTimeMode;
			m_listEventsByTimeSorted	= _listEventsByTimeSorted;
		}
	}

	private CoroLerpEvents.ReRunValues 	m_ReRunValues;
	/// <summary>
	/// Index of the next event to fire; reset to 0 at each pass, so a rerun fires its events again
	/// from the first.
	/// </summary>
	private int							m_iLastEventIndex;

	// #################################
	// public member functions
	// #################################

	// if you start multiple coros the last one is the only one working. the other coros will only stop
	public void start( 
	                  MonoBehaviour 									_monoTarget, 
	                  AnimationCurve 								_animCurve, 
	                  float 										_fStartValue, 
	                  float 										_fTargetValue, 
	                  CoroLerp.delegateLerp 						_actionSetValue,
	                  List<CoroLerpEvents.EventsByTime>				_listEventsByTimeSorted,
	                  CoroLerp.delegateEnd 							_actionFinish = null, 
	                  float											_fSpeed = 1,
	                  MiTime.TimeMode								_eTimeMode 		= MiTime.TimeMode.deltaTime)
	{
		// Read by the coroutine every frame, so a new start also changes the pace of a pass that
		// is still running.
		m_fSpeed = _fSpeed;

		// When stopped the arguments go straight to a new coroutine and m_ReRunValues is left as
		// is; otherwise they are stored for the live coroutine to start on rerun.
		if( m_eState == State.stopped)
		{
			_monoTarget.StartCoroutine( coro( _monoTarget, _animCurve, _fStartValue, _fTargetValue, _actionSetValue, _listEventsByTimeSorted, _actionFinish, _eTimeMode));
		}
		else
		{
			m_ReRunValues  = new ReRunValues( _monoTarget, _animCurve, _fStartValue, _fTargetValue, _actionSetValue, _listEventsByTimeSorted, _actionFinish, _eTimeMode);
			m_eState = CoroLerp.State.rerun;
		}
	}
	
	// #################################
	// protected / private member functions
	// #################################
	
	private IEnumerator coro(
	                         MonoBehaviour 									_monoTarget, 
	                         AnimationCurve 								_animCurve, 
	                         float 											_fStartValue, 
	                         float 											_fTargetValue, 
	                         CoroLerp.delegateLerp 							_actionSetValue, 
	                         List<CoroLerpEvents.EventsByTime>				_listEventsByTimeSorted,
	                         CoroLerp.delegateEnd 							_actionFinish,
	                         MiTime.TimeMode								_eTimeMode)
	{
		
		m_eState = CoroLerp.State.running;
		// The pass ends at the last key's time, so the curve needs at least one key.
		float fLength = _animCurve[ _animCurve.length-1].time;
		float fTime = 0.0f;

		// The event list must be sorted by m_fTime ascending, since the index only moves forward.
		m_iLastEventIndex = 0;
		
		while ((fTime < fLength && m_eState == CoroLerp.State.running) || m_eState == CoroLerp.State.pause)
		{
			if ( m_eState != CoroLerp.State.pause)
			{
				fTime += MiTime.fDeltaTime( _eTimeMode) * m_fSpeed;
				float fValue = MiMath.LerpNoClamp( _fStartValue, _fTargetValue, _animCurve.Evaluate( fTime));
				m_fValueLerp = fValue;
				// Called without a null check, so callers must pass a setter, unlike in CoroLerp.
				_actionSetValue( fValue);

				// At most one event fires per frame: with events at 0.1 and 0.15 and a first step
				// to fTime 0.2, the first fires in that frame and the second in the next. Events
				// the pass does not reach before it ends or is stopped never fire.
				if ( m_iLastEventIndex < _listEventsByTimeSorted.Count)
				{
					if ( fTime >= _listEventsByTimeSorted[m_iLastEventIndex].m_fTime)
					{
						_listEventsByTimeSorted[m_iLastEventIndex].m_action( fValue);
						m_iLastEventIndex++;
					}
				}
			}
		
			yield return null;
		}
		
		// Finish runs only when the pass ran out of time, not after stop or rerun.
		if ( m_eState != CoroLerp.State.stoppedoutside && m_eState != CoroLerp.State.rerun && _actionFinish != null)
		{
			_actionFinish();
		}
		
		// The new pass is hosted by this pass's MonoBehaviour; the stored one is handed on and
		// hosts any rerun after it. The state stays rerun until the new pass sets it to running.
		if ( m_eState == CoroLerp.State.rerun)
		{
			_monoTarget.StartCoroutine( coro( m_ReRunValues.m_monoTarget, m_ReRunValues.m_animCurve, m_ReRunValues.m_fStartValue, m_ReRunValues.m_fTargetValue, m_ReRunValues.m_actionSetValue, m_ReRunValues.m_listEventsByTimeSorted, m_ReRunValues.m_actionFinish, m_ReRunValues.m_eTimeMode ));
		}
		else
		{
			m_eState = CoroLerp.State.stopped;
		}
		
	}

}
