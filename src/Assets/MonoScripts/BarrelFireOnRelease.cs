/*
 * On a fire request it runs m_cmdOnFire, then shoots only after the left mouse button is released,
 * returning false right away.
 */
using UnityEngine;
using System.Collections;

public class BarrelFireOnRelease
	: Barrel
{
	public MiCommand m_cmdOnFire							= null;
	
	public override bool bFire(NoahPlayer _player)
	{
		if(m_cmdOnFire != null)
		{
			m_cmdOnFire.trigger();
		}
		else
		{
			Debug.LogError("BarrelFireOnRelease: m_cmdOnFire == null", m_transThis);
		}
		
		StartCoroutine(waitForInput(_player));
		
		return false;
	}

	IEnumerator waitForInput(NoahPlayer _player)
	{
		while(MiInput.getButton(MiInput.Button.MouseLeft))
		{
			yield return null;
		}
		bFireInternal(_player);
	}
}
