/*
 * Activates or deactivates every listed GameObject, following m_bActivate, when triggered.
 */
using UnityEngine;

public class CmdSetActive : MiCommand 
{
	public GameObject[] 		m_arGOs;
	public bool					m_bActivate 				= true;

	public override void trigger( float _fOffset = 0)
	{
		for ( int i=0; i<m_arGOs.Length; ++i)
		{
			m_arGOs[i].SetActive( m_bActivate);
		}
	}
}
