/*
 * Plays the object's ParticleSystem by calling Simulate with elapsed Time.realtimeSinceStartup, so
 * it advances even when the time scale is slowed or zero. A run lasts until no particle is left,
 * then a looping system starts a new run unless stopParticle was called.
 */
using UnityEngine;
using System.Collections;

public class ParticleIgnoreTimeScaleHelper : MiBehaviour
{
	private ParticleSystem		m_psParticleSystem;
	private bool				m_bStopAfterThisRun;

	float						m_fDeltaTime;
	float						m_fLastTime;

	protected override void Awake()
	{
		m_psParticleSystem = GetComponent<ParticleSystem>();
	}

	public void playParticle()
	{
		m_bStopAfterThisRun = false;
		m_psParticleSystem.enableEmission = true;
		m_fLastTime = Time.realtimeSinceStartup;
		StartCoroutine( playParticleCoro());
	}

	private IEnumerator playParticleCoro()
	{
		// Restarts the system with a 0.05 s step so particles exist before the count check; every
		// play, including one after a pause, therefore starts from the beginning.
		m_psParticleSystem.Simulate(0.05f, true, true);
		while ( m_psParticleSystem.particleCount != 0)
		{
			m_fDeltaTime = Time.realtimeSinceStartup - m_fLastTime;
			m_psParticleSystem.Simulate(m_fDeltaTime, true, false);

			m_fLastTime = Time.realtimeSinceStartup;
			
			yield return null;
		}

		if ( m_psParticleSystem.loop && !m_bStopAfterThisRun)
		{
			playParticle();
		}
		else
		{
			stopCoros();
			m_bStopAfterThisRun = false;
		}
	}

	public void stopParticle()
	{
		m_bStopAfterThisRun = true;
		if ( m_psParticleSystem.loop)
		{
			// a looping system emits on: its run ends when it emits no more and its last particle has died
			m_psParticleSystem.enableEmission = false;
		}
	}

	public void pauseParticle()
	{
		stopCoros();
	}

	public void stopAndClearParticle()
	{
		stopCoros();
		m_psParticleSystem.Clear();
	}

	private void stopCoros()
	{
		// Stops every coroutine on this behaviour, including the play loop.
		StopAllCoroutines();
	}
}
