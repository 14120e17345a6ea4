/*
 * Instantiates a prefab at this object's position and rotation, optionally as its child, and keeps
 * the newest instance for CmdGenericSpawnerDeleter.
 */
using UnityEngine;

public class CmdGenericSpawner : MiCommand 
{
	public GameObject 			m_gobjPrefab;
	public bool					m_bParentSpawnedObjects 	= true;
	private GameObject			m_goGenericSpawner;

	public GameObject goGenericSpawner
	{
		get
		{
			return m_goGenericSpawner;
		}
	}

	public override void trigger( float _fOffset = 0)
	{
		spawn();
	}

	public virtual GameObject spawn()
	{
		GameObject gobj = (GameObject)Instantiate( m_gobjPrefab, m_transThis.position, m_transThis.rotation);
		// Each spawn replaces the reference, so earlier instances are no longer tracked.
		m_goGenericSpawner = gobj;

		if (m_bParentSpawnedObjects)
		{
			gobj.transform.parent = m_transThis;
		}
		return gobj;
	}
}
