/*
 * Drives a value along an AnimationCurve over time and hands each sample to tween(), which
 * subclasses override to move, rotate or scale a transform. play() works out how many curve units
 * pass per second, sets the start delay and enters runIn; Update then adds frame time in the
 * chosen MiTime mode, waits out the delay, fires start commands, samples the curve and, at its
 * end, loops, flips or stops by m_eStyle before firing end commands. runOut reads the curve from
 * its end backwards.
 */
using UnityEngine;
using System;

public class MiTween : MiCommand {
	public enum State
    {
        off	= 0,
		runIn,
		runOut,
		runOutIgnoreUseOutCurve,
		pause
    }
	public enum Style
	{
        Once,
        Loop,
        PingPong,
		PingPongOnce
	}

	public string m_strDescription;
	public Style m_eStyle;
    public float m_fDelayStart;
    public float m_fDelayBetween;
	public bool m_bUseSpeeds;
	public bool m_bUseOutCurve;
	public MiTime.TimeMode m_eTimeMode;
    public MiCommand m_miCommandStart;
    public MiCommand m_miCommandEnd;
	public MiTweenRunning m_miTweenRunning;

	private Action m_actionStart;
	private Action m_actionEnd;

	public AnimationCurve m_acIn = 	new AnimationCurve (new Keyframe(0.0F, 0.0F), new Keyframe(1.0F, 1.0F));
	public AnimationCurve m_acOut = new AnimationCurve (new Keyframe(0.0F, 0.0F), new Keyframe(1.0F, 1.0F));
	public float m_fDuration 			= 1f;
	public float m_fDurationOut 	= 1f;
	public float m_fSpeed 				= 1f;
	public float m_fSpeedOut			= 1f;
	public Vector3 m_v3Start;
	public Vector3 m_v3End;

	private float m_fCurrentTime;
	private float m_fStartTime;
	private float m_fCurveLength;
	private float m_fCurveLengthOut;
	private float m_fInternalSpeed;
	private float m_fInternalSpeedOut;
	private bool m_bCommandStart 	= true;
	private bool m_bCommandEnd 		= true;
	/// <summary>
	/// Set when a Once run ends or a PingPongOnce run turns to runOut; reverse() uses it to tell a
	/// finished play from one still under way.
	/// </summary>
	private bool m_bPlayedOnce 		= false;
	private State m_eStatePaused;
	private State m_eState;
	public State eState { get {return m_eState; } }

	protected override void Awake() {
		if (m_bAtStart) {
			enabled = true;
		} else {
			enabled = false;
		}
		base.Awake();
		// Curve lengths are the time of each curve's last key, so both curves need at least one
		// key; they are read only here.
		m_fCurveLength 		= m_acIn [m_acIn.length - 1].time;
		m_fCurveLengthOut	= m_acOut[m_acOut.length - 1].time;

		if (m_eTimeMode != MiTime.TimeMode.deltaTime)
			MiTime.init();
	}
	public override void trigger(float _fOffset = 0) {
		play(_fOffset);
	}

	public void play(float _fOffset, float _fDuration, float _fDelayStart, float _fDelayBetween, Style _eStyle, bool _bUseOutCurve, float _fDurationOut,
		 bool _bUseSpeeds, float _fSpeedOut) {

		m_fDuration			= _fDuration;
		m_fDelayStart 		= _fDelayStart;
		m_fDelayBetween 	= _fDelayBetween;
		m_eStyle 			= _eStyle;
		m_bUseOutCurve		= _bUseOutCurve;
		m_fDurationOut		= _fDurationOut;

		m_bUseSpeeds		= _bUseSpeeds;
		m_fSpeedOut			= _fSpeedOut;

		play(_fOffset);
	}

	public void play(float _fOffset = 0, Action _actionStart = null, Action _actionEnd = null) {
		m_actionStart 	= _actionStart;
		m_actionEnd 	= _actionEnd;

		// Resuming from pause keeps the elapsed time and delay and restores only the state; the
		// actions are still replaced, so resuming without them drops any not yet called.
		if (m_eState == State.pause) {
			m_eState 	= m_eStatePaused;
			enabled 	= true;
		} else {

			m_fInternalSpeed	= m_fCurveLength / m_fDuration;
			// With speeds the rate follows distance instead: speed 2 over a distance of 4 with
			// curve length 1 gives 0.5 units per second, so the tween takes 2 seconds.
			if (m_bUseSpeeds) {
				m_fInternalSpeed	= fCalcSpeed(m_fSpeed, m_fCurveLength, m_v3Start, m_v3End); // simulates a move to end with a speed
			}
			if (m_bUseOutCurve) {
				m_fInternalSpeedOut = m_fCurveLengthOut / m_fDurationOut;
				if (m_bUseSpeeds) {
					m_fInternalSpeedOut = fCalcSpeed(m_fSpeedOut, m_fCurveLengthOut, m_v3Start, m_v3End); // simulates a move to end with a speed
				}
			}

			m_fStartTime 		= m_fDelayStart;
			m_fCurrentTime 		= _fOffset;

			m_bCommandStart 	= true;
			m_bCommandEnd 		= true;
			m_bPlayedOnce		= false;
			m_eState			= State.runIn;

			enabled 			= true;
		}
		if (m_miTweenRunning != null)
			m_miTweenRunning.running(true);
	}

	protected virtual float fCalcSpeed(float _fSpeed, float _fCurveLength, Vector3 _v3Start, Vector3 _v3End) {
		return _fSpeed / Vector3.Distance(_v3Start, _v3End) * _fCurveLength;
	}

	public void reverse() {
		if (m_bPlayedOnce) { // should use last position but start from 0 in the opposite direction.
			// A finished tween runs back out with no delay and with both start and end commands
			// and actions switched off.
			m_fStartTime 		= 0.0f;
			m_fCurrentTime		= 0.0f;

			m_bCommandStart 	= false;
			m_bCommandEnd		= false;
			if (m_bUseOutCurve) {
				m_fInternalSpeedOut = m_fCurveLengthOut / m_fDurationOut;
				if (m_bUseSpeeds) {
					m_fInternalSpeedOut = fCalcSpeed(m_fSpeedOut, m_fCurveLengthOut, m_v3Start, m_v3End); // simulates a move to end with a speed
				}
			}

			m_eState			= State.runOut;
			enabled 			= true;
		} else {  // was still decreasing position changes between 0 and current position
			if (m_eState == State.runIn) {
				if (m_fCurrentTime < m_fStartTime) {
					m_eState = State.off;
					enabled = false;
				} else {
					// Otherwise the time is mirrored so the backward read hits the same curve
					// point: start 0.5, speed 1, length 1 and current 0.8 give 1.2, sample 0.7,
					// curve read at 0.3 as before. m_bUseOutCurve stays cleared for later plays.
					m_bUseOutCurve = false;
					m_eState = State.runOutIgnoreUseOutCurve;
					m_fCurrentTime = m_fStartTime + m_fCurveLength / m_fInternalSpeed - (m_fCurrentTime - m_fStartTime); // the same point, read from the curve's end
				}
			}
		}
	}

	public void pause() {
		m_eStatePaused 	= m_eState;
		m_eState		= State.pause;
		enabled 		= false;

		if (m_miTweenRunning != null)
			m_miTweenRunning.running(false);
	}

	public void stop() {
		disable();
	}

	public void reset() {
		// evaluateCurve applies nothing in the off or pause state, so this only moves the target
		// while running: to m_acIn's start in runIn, to a curve's end in runOut.
		evaluateCurve(0);
		disable();
	}

	public virtual void updateEditor(float _fCurrentTime) {
		float _fCurveLength = m_acIn[m_acIn.length - 1].time;
		tween(m_acIn.Evaluate(Mathf.InverseLerp(0f, _fCurveLength, _fCurrentTime)));
	}

	protected void Update () {
		if (m_eState == State.off)
			return;

		// Awake can enable the component while the state is still off, so Update returns here
		// until play() is called.
		m_fCurrentTime += MiTime.fDeltaTime(m_eTimeMode);
		if (m_fCurrentTime >= m_fStartTime) { // normal running
			if (m_bCommandStart) {
				if (m_miCommandStart != null)
					m_miCommandStart.trigger(m_fCurrentTime - m_fStartTime); // the additional offset is passed
				
				if (m_actionStart != null) {
					m_actionStart();
					m_actionStart = null;
				}

				m_bCommandStart = false;
			}
			float _fTimeSample = (m_fCurrentTime - m_fStartTime) * fGetSpeed();

			evaluateCurve(_fTimeSample);

			// At the curve's end the leftover time is kept; resetTimes runs before any state
			// change, so it uses the finished direction's length and speed.
			if(_fTimeSample >= fGetCurveLength()) {
				float _fAdditive = 0;
				switch(m_eStyle) {
					case Style.Once:
						_fAdditive = resetTimes(_fTimeSample);
						disable();
						m_bPlayedOnce = true;
						break;
					case Style.Loop:
						_fAdditive = resetTimes(_fTimeSample);
						break;
					case Style.PingPong:
						_fAdditive = resetTimes(_fTimeSample);
						switch (m_eState) {
							case State.runIn :
								m_eState = State.runOut;
								break;
							case State.runOut :
								m_eState = State.runIn;
								break;
						}
						break;
					case Style.PingPongOnce :
						if (!m_bPlayedOnce) {
							_fAdditive = resetTimes(_fTimeSample);
							m_eState = State.runOut;
							m_bPlayedOnce = true;
						} else {
							_fAdditive = resetTimes(_fTimeSample);
							disable();
						}
						break;
					default :
						break;
				}
				// m_bCommandEnd is off after reverse() of a finished tween; end commands get the
				// leftover time as their offset, and the end action fires only once.
				if (m_bCommandEnd) {
					if (m_miCommandEnd != null)
						m_miCommandEnd.trigger(_fAdditive);
					
					if (m_actionEnd != null) {
						m_actionEnd();
						m_actionEnd = null;
					}
				}
				m_bCommandStart = true;
			}
		}
	}

	private float fGetSpeed() {
		switch (m_eState) {
			case State.runIn :
				return m_fInternalSpeed;
			case State.runOutIgnoreUseOutCurve :
				return m_fInternalSpeed;
			case State.runOut :
				if (!m_bUseOutCurve) {
					return m_fInternalSpeed;
				} else {
					return m_fInternalSpeedOut;
				}
			default :
				return 0f;
		}
	}

	private float fGetCurveLength() {
		return m_eState == State.runOut && m_bUseOutCurve ? m_fCurveLengthOut : m_fCurveLength;
	}

	private void disable() {
		m_eState = State.off;
		enabled = false;

		if (m_miTweenRunning != null)
			m_miTweenRunning.running(false);
	}

	/// <summary>
	/// Makes m_fDelayBetween the next wait and turns the overshoot back into seconds: sample 1.1,
	/// length 1, speed 0.5 give 0.2 seconds already elapsed.
	/// </summary>
	private float resetTimes(float _fTimeSample) {
		m_fStartTime 	= m_fDelayBetween;
		return m_fCurrentTime = (_fTimeSample - fGetCurveLength()) / fGetSpeed();
    }

	private void evaluateCurve(float _fTimeSample) {
		switch(m_eState) {
			case State.runIn:
				tween(m_acIn.Evaluate(_fTimeSample));
				break;
			case State.runOutIgnoreUseOutCurve:
				tween(m_acIn.Evaluate(m_fCurveLength - _fTimeSample));
				break;
			case State.runOut:
				if (!m_bUseOutCurve) {
					tween(m_acIn.Evaluate(m_fCurveLength - _fTimeSample));
				} else {
					tween(m_acOut.Evaluate(m_fCurveLengthOut - _fTimeSample));
				}
				break;
		}
	}
	protected virtual void tween(float _fValue) {
		Debug.LogError("implement me");
	}
	/* Sets the start at current position. */
	public virtual void setStart() {
		Debug.LogError("implement me");
	}
	/* Moves the object to the start position. */
	public virtual void goStart() {
		Debug.LogError("implement me");
	}
	/* Sets the end at current position. */
	public virtual void setEnd() {
		Debug.LogError("implement me");
	}
	/* Moves the object to the end position. */
	public virtual void goEnd() {
		Debug.LogError("implement me");
	}
}
