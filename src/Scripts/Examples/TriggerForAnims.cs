/*
 * Offers four parameterless methods, each triggering one assigned MiCommand, so every command can
 * be called by name with no arguments; an unset slot does nothing.
 */
using UnityEngine;

public class TriggerForAnims : MiBehaviour
{
	public MiCommand m_triggerA;
	public MiCommand m_triggerB;
	public MiCommand m_triggerC;
	public MiCommand m_triggerD;

	public void triggerA()
	{
		if ( m_triggerA)
		{
			m_triggerA.trigger();
		}
	}
	
	public void triggerB()
	{
		if ( m_triggerB)
		{
			m_triggerB.trigger();
		}
	}
	
	public void triggerC()
	{
		if ( m_triggerC)
		{
			m_triggerC.trigger();
		}
	}
	
	public void triggerD()
	{
		if ( m_triggerD)
		{
			m_triggerD.trigger();
		}
	}
}
