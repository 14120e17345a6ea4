/*
 * Calls stop on each listed TriggerInterval when triggered.
 */
using UnityEngine;

public class CmdStopTriggerInterval : MiCommand
{
	public TriggerInterval[] 		m_arTriggerInterval;

	public override void trigger( float _fOffset = 0)
	{
		for ( int i=0; i<m_arTriggerInterval.Length; ++i)
		{
			m_arTriggerInterval[i].stop();
		}
	}
}
