/*
 * Counts a float from a start value to an end value over a set duration, one update per frame. The
 * caller gets a callback for each value and an optional callback after an end delay. Only one
 * count runs at a time, because starting a new one stops the old one.
 */
using UnityEngine;
using System.Collections;

public class CoroCount : MonoBehaviour
{
    public delegate void OnCountUpdate(float _fValueCurrent);

	public enum State
	{
		running,
		stopped,
	}

	private State m_eCurrentState = State.stopped;

	public State CurrentState
	{
		get { return m_eCurrentState; }
	}

    private float m_fValueCurrent;
    private float m_fTimeCurrent;
    private float m_fTimeMax;

    private float m_fDifference;

    private float m_fPercent;

    /// <summary>
    /// StartCoroutine runs countCoro up to its first yield, so CurrentState is already running when
    /// this returns. _OnCountUpdate must not be null.
    /// </summary>
    public void startCount(float _fValueStart, float _fValueEnd, OnCountUpdate _OnCountUpdate, float _fSecondsDuration, float fSecondsDelayStart = 0, OnCountUpdate _OnCountFinished = null, float fSecondsDelayEnd = 0)
    {
		if(m_eCurrentState == State.running)
		{
			// StopAllCoroutines also stops any other coroutine on this component.
			stopCoro();
		}
		
        StartCoroutine(countCoro(_fValueStart, _fValueEnd, _OnCountUpdate, _fSecondsDuration, fSecondsDelayStart, _OnCountFinished, fSecondsDelayEnd));
    }

    IEnumerator countCoro(float _fValueStart, float _fValueEnd, OnCountUpdate _OnCountUpdate, float _fSecondsDuration, float fSecondsDelayStart, OnCountUpdate _OnCountFinished, float fSecondsDelayEnd)
    {
		m_eCurrentState = State.running;
        m_fTimeCurrent = 0f;
        m_fTimeMax = _fSecondsDuration;
        m_fDifference = _fValueEnd - _fValueStart;

        yield return new WaitForSeconds(fSecondsDelayStart);

        while (m_fTimeCurrent < m_fTimeMax)
        {
            m_fTimeCurrent += Time.deltaTime;
            m_fPercent = Mathf.Min(m_fTimeCurrent / m_fTimeMax, 1.0f);
            // Only the offset from the start is floored. Example: 0 to 100 over 2 s at 0.5 s gives
            // percent 0.25 and value 25.
            m_fValueCurrent = _fValueStart + Mathf.FloorToInt(m_fDifference * m_fPercent);
            _OnCountUpdate(m_fValueCurrent);
            yield return null;
        }
        // Reports the exact end value even if the floored steps fell short of it. A duration of
        // zero skips the loop and sends only this update.
        m_fValueCurrent = _fValueEnd;
        _OnCountUpdate(m_fValueCurrent);

        yield return new WaitForSeconds(fSecondsDelayEnd);

        if (_OnCountFinished != null)
        {
            _OnCountFinished(m_fValueCurrent);
        }
		m_eCurrentState = State.stopped;
    }
    public void stopCoro()
    {
        StopAllCoroutines();
		m_eCurrentState = State.stopped;
    }
}
