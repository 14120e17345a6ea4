/*
 * Applies play, stop, pause or stop-and-clear, chosen by m_eCommad, to every listed ParticleSystem
 * when triggered.
 */
using UnityEngine;

public class CmdParticlePlay : MiCommand
{
	public enum Commad
	{
		play,
		stop,
		pause,
		stopAndClear
	}

	public ParticleSystem[]			m_arParticleSystem;

	public Commad					m_eCommad;
	/// <summary>
	/// Passed to each ParticleSystem call so child systems get the same action.
	/// </summary>
	public bool						m_bWithChildren		= true;


	public override void trigger( float _fOffset = 0)
	{
		switch ( m_eCommad)
		{
			case Commad.play:
			{
				for ( int i=0; i<m_arParticleSystem.Length; ++i)
				{
					m_arParticleSystem[i].Play( m_bWithChildren);
				}

				break;
			}

			case Commad.stop:
			{
				for ( int i=0; i<m_arParticleSystem.Length; ++i)
				{
					m_arParticleSystem[i].Stop( m_bWithChildren);
				}

				break;
			}

			case Commad.pause:
			{
				for ( int i=0; i<m_arParticleSystem.Length; ++i)
				{
					m_arParticleSystem[i].Pause( m_bWithChildren);
				}

				break;
			}

			case Commad.stopAndClear:
			{
				for ( int i=0; i<m_arParticleSystem.Length; ++i)
				{
					// Stop ends emission and Clear removes the particles still alive, so the
					// effect vanishes at once rather than letting them live out their lifetime.
					m_arParticleSystem[i].Stop( m_bWithChildren); 
					m_arParticleSystem[i].Clear( m_bWithChildren);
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
