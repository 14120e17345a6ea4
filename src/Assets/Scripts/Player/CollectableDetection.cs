/*
 * Switches the player's collectable pickup between a sphere collider and a box collider; the box
 * starts disabled and kickStartMode makes exactly one of them active.
 */
using UnityEngine;

public class CollectableDetection : MonoBehaviour
{
	public float m_fMagnetRadius = 5;
	public float m_fMagnetTime = 15;

	public SphereCollider m_colSphere;
	public BoxCollider m_colBoxKickStart;

	private float m_fRadiusDefault; 
	
	private void Awake()
	{
		// Remembers the sphere radius as set before anything at runtime changes it.
		m_fRadiusDefault = m_colSphere.radius;

		m_colBoxKickStart.enabled = false;
	}

	public void kickStartMode(bool _bOn)
	{
		m_colSphere.enabled = !_bOn;
		m_colBoxKickStart.enabled = _bOn;
	}
}
