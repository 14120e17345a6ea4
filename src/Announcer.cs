/*
 * Shows one text announcement at a time through a single globally reachable instance.
 * displayAnnouncer shows the object, sets the label, plays the in-tween and starts a coroutine.
 * That coroutine waits for the in-tween plus the display time, plays the out-tween, waits for its
 * duration and then hides the object. A message that arrives while another is visible restarts
 * this sequence instead of being queued.
 */
using UnityEngine;
using System.Collections;

public class Announcer : MonoBehaviour
{
	private static Announcer s_instance;
	public UILabel m_uiLabelMessage;
	public MiTime.TimeMode m_eTimeMode;
	public MiTween m_tweenIn;
	public MiTween m_tweenOut;

	private GameObject m_goThis;
	private State m_eCurrentState = State.Inactive;

	//------------------------------------------------------ Enums ------------------------------------------------------//

	public enum State
	{ 
		Active,
		Inactive,
	}

	//------------------------------------------------------ Interface ------------------------------------------------------//

	public static Announcer instance
	{
		get
		{
			return s_instance;
		}
	}

	public State CurrentState
	{
		get
		{
			return m_eCurrentState;
		}
	}

	//------------------------------------------------------ Unity Functions ------------------------------------------------------//

	private void Awake()
	{
		// Holds the most recently awakened Announcer; instance returns null until some Awake has
		// run.
		s_instance = this;
		m_goThis = gameObject;
	}

	private void Start()
	{
		// The object starts hidden, but s_instance is already set in Awake, so callers can still
		// reach it and displayAnnouncer shows it again.
		m_goThis.SetActive(false);
	}

	//------------------------------------------------------ Functions ------------------------------------------------------//

	public void displayAnnouncer(string _strMessage, float _fDisplayTime = 2)
	{
		// new announcement can appear if no announcement is visible
		if (m_eCurrentState == State.Inactive)
		{
			m_goThis.SetActive(true);
			m_eCurrentState = State.Active;
		}
		// stop everything if there is already an announcement
		else
		{
			// Cancelling the pending hide coroutine gives the new message its full display time,
			// and stopping the out-tween halts a fade that may already have begun.
			StopAllCoroutines();
			m_tweenOut.stop();
		}
		m_uiLabelMessage.text = _strMessage;
		m_tweenIn.play();
		StartCoroutine(hideAnnouncer(_fDisplayTime));
	}

	public void hide()
	{
		if (m_eCurrentState == State.Active)
		{
			StopAllCoroutines();
			m_tweenOut.stop();
		   m_tweenIn.reset();
			m_eCurrentState = State.Inactive;
			m_goThis.SetActive(false);
		}
	}

	private IEnumerator hideAnnouncer(float _fDisplayTime)
	{
		float fCurrentTime = 0;
		// Time is summed through MiTime in m_eTimeMode; e.g. an in-tween of 0.5 and a display time
		// of 2 keep the message for 2.5 s before the out-tween plays.
		while (fCurrentTime < m_tweenIn.m_fDuration + _fDisplayTime)
		{
			fCurrentTime += MiTime.fDeltaTime(m_eTimeMode);
			yield return null;
		}
		m_tweenOut.play();
		fCurrentTime = 0;
		while (fCurrentTime < m_tweenOut.m_fDuration)
		{
			fCurrentTime += MiTime.fDeltaTime(m_eTimeMode);
			yield return null;
		}
		m_eCurrentState = State.Inactive;
		m_goThis.SetActive(false);
	}
}
