/*
 * Destroys the newest object spawned by the linked CmdGenericSpawner, if it still exists.
 */
using UnityEngine;

public class CmdGenericSpawnerDeleter : MiCommand 
{
	public CmdGenericSpawner			m_gsGenericSpawner;

	public override void trigger( float _fOffset = 0)
	{
		if ( m_gsGenericSpawner.goGenericSpawner)
		{
			Destroy( m_gsGenericSpawner.goGenericSpawner);
		}
	}
}
