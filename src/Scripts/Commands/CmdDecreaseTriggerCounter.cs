/*
 * Lowers or resets a TriggerCounter when triggered; by default it acts only on the first trigger
 * and ignores later ones.
 */
using UnityEngine;

public class CmdDecreaseTriggerCounter : MiCommand
{
	public TriggerCounter		m_triggerCounter;
	public bool					m_bResetToZero;
	public bool					m_bOnlyOnce			= true;
	private bool				m_bTriggered;

	public override void trigger( float _fOffset = 0)
	{
		if ( m_bTriggered && m_bOnlyOnce)
		{
			return;
		}

		if ( m_bResetToZero)
		{
			m_triggerCounter.reset();
		}
		else
		{
			m_triggerCounter.decrease();
		}

		m_bTriggered = true;
	}
}
