/*
 * Calls resetTriggerToZero on the linked TriggerArray when triggered.
 */
using UnityEngine;

public class CmdResetTriggerArray : MiCommand
{
	public TriggerArray			m_triggerList;
	
	public override void trigger( float _fOffset = 0)
	{
		m_triggerList.resetTriggerToZero();
	}
}
