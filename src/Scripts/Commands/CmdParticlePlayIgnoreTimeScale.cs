/*
 * Sends play, stop, pause or stop-and-clear to every listed ParticleIgnoreTimeScaleHelper, which
 * simulates its particles in real time.
 */
using UnityEngine;

public class CmdParticlePlayIgnoreTimeScale : MiCommand
{
	public enum Commad
	{
		play,
		stop,
		pause,
		stopAndClear
	}

	public ParticleIgnoreTimeScaleHelper[]			m_arParticleSystemHelper;

	public Commad									m_eCommad;

	public override void trigger( float _fOffset = 0)
	{
		switch ( m_eCommad)
		{
			case Commad.play:
			{
				for ( int i=0; i<m_arParticleSystemHelper.Length; ++i)
				{
					m_arParticleSystemHelper[i].playParticle();
				}
				break;
			}
			
			// Stop lets the current particles die out before the run ends.
			case Commad.stop:
			{
				for ( int i=0; i<m_arParticleSystemHelper.Length; ++i)
				{
					m_arParticleSystemHelper[i].stopParticle();
				}
				break;
			}

			case Commad.pause:
			{
				for ( int i=0; i<m_arParticleSystemHelper.Length; ++i)
				{
					// Pausing stops the helper's coroutines; a later play restarts the effect from
					// the beginning rather than resuming it.
					m_arParticleSystemHelper[i].pauseParticle();
				}
				break;
			}

			case Commad.stopAndClear:
			{
				for ( int i=0; i<m_arParticleSystemHelper.Length; ++i)
				{
					m_arParticleSystemHelper[i].stopAndClearParticle();
				}
				break;
			}

			default:
			{
				break;
			}
		}
	}
}
