/*
 * Base for commands that replace a barrel. Awake registers this object on m_barRef.
 * spawnResetBarrel builds the replacement only once, at m_v3SpawnPos and m_quatSpawn, which
 * subclasses must set. It parents the replacement under the segment, copies the behaviour,
 * destroys the original barrel, and returns the same replacement on later calls.
 */
using UnityEngine;

public abstract class BarrelReset
	: MiCommand
{
	public	GameObject			m_goRespawnBarrel		= null;
	public	Barrel				m_barRef				= null;
	
	Barrel						m_barReset				= null;

	protected	bool			m_bTriggered			= false;
	
	bool						m_bSpawned				= false;
	
	protected	Vector3			m_v3SpawnPos;
	protected	Quaternion		m_quatSpawn;

	protected override void Awake()
	{
		base.Awake();
		m_barRef.barrelResetDeathZone		= this;
	}
	
	
	public Barrel spawnResetBarrel()
	{
		if(m_bSpawned)
		{
			return m_barReset;
		}
		
		CameraGame.instance.stopOverdrawObjects();
		GameObject goResetBarrel = Instantiate(m_goRespawnBarrel, m_v3SpawnPos, m_quatSpawn) as GameObject;
		m_barReset = goResetBarrel.GetComponent<Barrel>();
		goResetBarrel.transform.parent = m_barRef.segParent.m_goChild.transform;
		m_barRef.copyBarrelBehaviour(ref m_barReset);
		Destroy(m_barRef.gameObject);
		m_bTriggered = true;
		m_bSpawned = true;
		return m_barReset;
	}
}
