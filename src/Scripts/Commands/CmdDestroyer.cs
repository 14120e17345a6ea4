/*
 * Destroys the listed objects when triggered, or its own GameObject when the list is empty.
 */
using UnityEngine;

public class CmdDestroyer : MiCommand
{
	public GameObject[]			m_arGosDestroy;

	public override void trigger( float _fOffset = 0)
	{
		if ( m_arGosDestroy.Length == 0)
		{
			Destroy( gameObject);
		}
		else
		{
			for ( int i=0; i<m_arGosDestroy.Length; ++i)
			{
				Destroy( m_arGosDestroy[i]);
			}
		}
	}
}
