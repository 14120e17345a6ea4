/*
 * Spawns and toggles the player's visual effects: attack, revive, offscreen death and kickstart
 * particles, plus a hit flash shown for 0.1 s. Instantiated effects are placed at their assigned
 * transforms. The kickstart members are optional and skipped when unset.
 */
using UnityEngine;
using System.Collections;

public class PlayerParticle : MiBehaviour 
{
	public GameObject				m_goPsAttack;
	public Transform				m_transPosPsAttack;
	public GameObject				m_goHitEffect;
	public GameObject				m_goReviveEffect;
	public Transform				m_transReviveEffect;
	public GameObject				m_goDieOffsceen;

	public GameObject				m_goPsKickstartCharge;
	public Transform				m_transKickstartCharge;

	public ParticleSystem			m_psKickstart;

	public GameObject				m_goPsKickstartLanding;
	public Transform				m_transKickstartLanding;

	public void createAttackParticle()
	{
		Instantiate( m_goPsAttack, m_transPosPsAttack.position, m_transPosPsAttack.rotation);
	}

	public void showHitEffect()
	{
		m_goHitEffect.SetActive(true);
		// The coroutine runs on this component, so the flash stays on if the object is disabled
		// first.
		StartCoroutine(hideHitEffect());
	}

	public void createReviveParticle()
	{
		Instantiate( m_goReviveEffect, m_transReviveEffect.position, m_transReviveEffect.rotation);
	}

	IEnumerator hideHitEffect()
	{
		yield return new WaitForSeconds(0.1f);
		m_goHitEffect.SetActive(false);
	}

	/// <summary>
	/// Keeps the player's horizontal viewport position and places the effect on the bottom screen
	/// edge, 15 units in front of the camera. A player at viewport x 0.3 gets the effect 30% across
	/// the bottom.
	/// </summary>
	public void createDieOffsceenParticle( Camera _cam, Vector3 _v3PlayerPos )
	{
		Vector3 v3		= _cam.WorldToViewportPoint( _v3PlayerPos );
		
		v3				= _cam.ViewportToWorldPoint( new Vector3( v3.x, 0.0f, 15.0f ) );
		
		Instantiate( m_goDieOffsceen, v3, Quaternion.identity );
	}

	public void createKickstartCharge()
	{
		if( m_goPsKickstartCharge )
		{
			Instantiate( m_goPsKickstartCharge, m_transKickstartCharge.position, m_transKickstartCharge.rotation );
		}
	}

	public void playKickstart()
	{
		if( m_psKickstart )
		{
			m_psKickstart.Play();
		}
	}


	public void createKickstartLanding()
	{
		if( m_goPsKickstartLanding )
		{
			Instantiate( m_goPsKickstartLanding, m_transKickstartLanding.position, m_transKickstartLanding.rotation );
		}
	}

}
