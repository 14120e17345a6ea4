/*
 * Calls a delegate once a delay has passed, adding up frame time from MiTime in the chosen mode
 * inside a coroutine on a given MonoBehaviour. Starting again while it runs resets the wait for
 * the live coroutine instead of launching another.
 */
using UnityEngine;
using System.Collections;

internal class CoroWait
{
	public delegate void delegateCall();
	
	private delegateCall	m_delCall;
	private bool 			m_bRunning;
	private float			m_fWaitedTime;
	private float			m_fDelay;
	private bool			m_bStopOutside;
	private bool			m_bPaused;
	private MiTime.TimeMode	m_eTimeMode;
	
	public bool IsRunning
	{
		get
		{
			return m_bRunning;
		}
	}
	
	public bool bPaused
	{
		get
		{
			return m_bPaused;
		}
	}
	
	public void start(MonoBehaviour _monoTarget, delegateCall _delCall, float _fDelay, MiTime.TimeMode _eTimeMode = MiTime.TimeMode.deltaTime)
	{
		m_delCall = _delCall;
		// This overload keeps the delegate from an earlier call.
		start(_monoTarget, _fDelay, _eTimeMode);
	}

	public void start(MonoBehaviour _monoTarget, float _fDelay, MiTime.TimeMode _eTimeMode = MiTime.TimeMode.deltaTime)
	{
		m_bPaused 		= false;
		m_bStopOutside 	= false;

		m_eTimeMode		= _eTimeMode;
		m_fWaitedTime 	= 0.0f;
		m_fDelay 		= _fDelay;
		
		// A live coroutine picks up the reset time, delay and cleared stop flag on its next frame,
		// which also undoes a stop it has not yet handled.
		if ( !m_bRunning)
		{
			_monoTarget.StartCoroutine( coro());
		}
    }


	public void stop()
	{
		m_bStopOutside = true;
	}

	public void pause( bool _bValue)
	{
		m_bPaused = _bValue;
	}
	
	public void stopWithAction( bool _bFailSafe = false)
	{
		m_bStopOutside = true;
		m_delCall();
	}

    /// <summary>
    /// Must follow StopAllCoroutines on the host; otherwise m_bRunning stays true and start never
    /// launches a new coroutine.
    /// </summary>
    public void killBecauseOfStopAllCoroutines()
    {
        m_bRunning = false;
        m_bPaused = false;
    }

	private IEnumerator coro()
	{
		m_bRunning = true;
		do
		{
			// Yields before counting, so even a delay of 0 calls the delegate one frame later.
			yield return null;

			float fTimeAdded = MiTime.fDeltaTime(m_eTimeMode);

			if ( !m_bPaused)
			{
				m_fWaitedTime += fTimeAdded;
			}
		} while ( m_fWaitedTime < m_fDelay && !m_bStopOutside);

		m_bRunning = false;
		m_bPaused = false;

		// Skipped after stop or stopWithAction; the latter has already called the delegate.
		if (!m_bStopOutside && m_delCall != null)
		{
			m_delCall();
		}
	}
	
	public CoroWait()
	{

	}
}
