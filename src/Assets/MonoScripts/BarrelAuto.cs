/*
 * Launches the player automatically m_fDelay seconds after the entered hook, unless
 * m_bTriggerExtern is set, in which case an external trigger() call fires it. Its trigger() skips
 * the barrelCurrent check. bFireInternal returns false, so the base bFire path never shoots from
 * this barrel.
 */
using UnityEngine;
using System.Collections;

public class BarrelAuto
	: Barrel
{
	public bool			m_bTriggerExtern;
	public float		m_fDelay				= 0.3f;
	
	protected override void entered()
	{
		if(!m_bTriggerExtern)
		{
			StartCoroutine(delayFire());
		}
	}
	
	
	public override void trigger(float _fOffset = 0)
	{
		NoahPlayer.instance.shotFromBarrel(m_transPlayerPos.position, (m_transTargetPos.position - trans.position).normalized, Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position), true);
		leave();
	}
	
	IEnumerator delayFire()
	{
		yield return new WaitForSeconds(m_fDelay);
		NoahPlayer.instance.shotFromBarrel(m_transPlayerPos.position, (m_transTargetPos.position - trans.position).normalized, Vector3.Distance(m_transPlayerPos.position, m_transTargetPos.position), true);
		leave();
	}

	public override bool bFireInternal(NoahPlayer _player)
	{
		return false;
	}
}
