/*
 * Full-screen flash effect reached through a static instance set in Awake. show(true) starts a
 * coroutine that hides the listed objects, turns on the flash and the effect, and drives the panel
 * alpha from m_acFlash until the curve's last key time before invoking the callback. show(false)
 * reactivates those objects and turns off the flash and the effect.
 */
using UnityEngine;
using System.Collections;

public class PolaroidEffect : MiBehaviour 
{
	private static PolaroidEffect m_Instance;
	public GameObject m_goEffect;
	public GameObject m_goFlash;
	public UIPanel m_uipanelFlash;
	public AnimationCurve m_acFlash;
	public float m_fSpeed = 1;
	public UILabel m_labelHits;
	public GameObject[] m_arGODeactivate;

	public static PolaroidEffect instance {get{ return m_Instance; }}

	protected override void Awake ()
	{
		base.Awake ();

		m_Instance = this;
	}

	public void show(bool _bOn, System.Action _action)
	{
		if (_bOn)
		{
			StartCoroutine (flash(_action));
		}
		else
		{
			for(int i = 0; i < m_arGODeactivate.Length; i++)
			{
				m_arGODeactivate[i].SetActive(true);
			}
			m_goFlash.SetActive(false);
			m_goEffect.SetActive(false);
		}
	}

	private IEnumerator flash(System.Action _action)
	{
		m_goFlash.SetActive (true);
		for(int i = 0; i < m_arGODeactivate.Length; i++)
		{
			m_arGODeactivate[i].SetActive(false);
		}

		float fLength = m_acFlash [m_acFlash.length - 1].time;
		float fTime = 0;
		m_goEffect.SetActive(true);

		while (fTime < fLength)
		{
			// m_fSpeed scales how fast time advances along the curve, so a value of 2 halves the
			// flash duration.
			fTime += Time.deltaTime * m_fSpeed;
			m_uipanelFlash.alpha = m_acFlash.Evaluate (fTime);

			yield return null;
		}

		_action ();
	}
}
