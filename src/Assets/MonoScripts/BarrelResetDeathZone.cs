/*
 * Turns a barrel into a falling wreck when the player touches this zone while inside a barrel.
 * trigger() only enables the collider. The first qualifying hit marks the zone triggered, starts
 * destroyBarrel and runs m_cmdOnHit. The spawn pose comes from m_transBarPos in Awake, and the
 * empty Start replaces the base Start.
 */
using UnityEngine;
using System.Collections;

public class BarrelResetDeathZone
	: BarrelReset
{
	const float				c_fRotSpeed				= 600f;
	const float				c_fStartGravity			= 15f;
	const float				c_fGravityIncrease		= 12f;
			
	public	Collider		m_col					= null;
	public	MiCommand		m_cmdOnHit				= null;
	
	public	Transform		m_transBarPos			= null;
	
	protected override void Awake()
	{
		base.Awake();
		
		m_v3SpawnPos				= m_transBarPos.position;
		m_quatSpawn					= m_transBarPos.rotation;
	}
	
	
	public override void Start()
	{
		
	}
	
	
	public override void trigger(float _fOffset)
	{
		m_col.enabled = true;
	}
	
	
	void OnTriggerEnter(Collider _col)
	{
		// m_bTriggered is also set by spawnResetBarrel, so a zone that has already spawned a
		// replacement ignores later hits.
		if(_col.gameObject.layer == MiLayerMask.iPlayer && 
	   	   !m_bTriggered && 
		   NoahPlayer.instance.barrelCurrent != null)
		{
			m_bTriggered = true;
			StartCoroutine(destroyBarrel());
			
			if(m_cmdOnHit != null)
			{
				m_cmdOnHit.trigger();
			}
		}
	}

	
	IEnumerator destroyBarrel()
	{
		NoahPlayer _player					= NoahPlayer.instance;
		_player.disablePlayerCollision(true);
		Vector3 v3MovementDir				= m_barRef.trans.position;
		float fStartTime					= Time.time;

		// The barrel's position is sampled before and after this wait, and the displacement
		// divided by the elapsed time gives the velocity it keeps while falling.
		yield return new WaitForSeconds(0.05f);
		
		// movementdir is the velocity this barrel would have if another barrel would continue in the same direction this one is moving at the end of the killer-track
		v3MovementDir							= (m_barRef.trans.position - v3MovementDir).normalized * (Vector3.Distance(m_barRef.trans.position, v3MovementDir) / (Time.time - fStartTime));
		m_barRef.trans.parent				= null;
		m_col.enabled						= false;
		
		CameraGame camGame					= CameraGame.instance;
		camGame.stop();
		camGame.overdrawObjects(new GameObject[]{_player.m_playerVis.m_renderSkin.gameObject, m_barRef.m_barrelVis.m_render.gameObject});
		_player.m_playerVis.playerSounds.killerTrackBarrelFly();

		// Vertical speed starts at -15 and drops by 12 per second, so after one second it is -27;
		// the loop runs until m_barRef.trans compares equal to null.
		float fGravity					= -c_fStartGravity;
		while(m_barRef.trans != null)
		{
			m_barRef.trans.position			+= new Vector3(0f, fGravity, 0f) * Time.deltaTime + v3MovementDir * Time.deltaTime;
			fGravity						-= Time.deltaTime * c_fGravityIncrease;
			m_barRef.trans.Rotate(Vector3.forward, Time.deltaTime * c_fRotSpeed, Space.Self);
			yield return null;
		}
	}
}
