/*
 * Forwards every trigger entry on this collider to the linked barrel's triggerEnter.
 */
using UnityEngine;


public class BarrelTrigger : MiBehaviour
{
	public Barrel		m_barrel;
	
	// ------------------------------------------
	private void OnTriggerEnter(Collider _col)
	// ------------------------------------------
	{
		m_barrel.triggerEnter(_col);
	}
}
