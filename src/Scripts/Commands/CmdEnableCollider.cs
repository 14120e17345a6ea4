/*
 * Sets each listed collider's enabled flag to m_bEnable; the description string is not read by
 * this code.
 */
using UnityEngine;

public class CmdEnableCollider : MiCommand 
{
	public Collider[] 			m_arCollider;
	public bool					m_bEnable					= true;
	public string				m_strDescription				= string.Empty;

	public override void trigger( float _fOffset = 0)
	{
		for ( int i=0; i<m_arCollider.Length; ++i)
		{
			m_arCollider[i].enabled = m_bEnable;
		}
	}
}
