/*
 * Sets each listed Behaviour's enabled flag to m_bEnable; the description string is not read by
 * this code.
 */
using UnityEngine;

public class CmdEnableComponent : MiCommand 
{
	public Behaviour[] 			m_arComponent;
	public bool					m_bEnable					= true;
	public string				m_strDescription			= string.Empty;

	public override void trigger( float _fOffset = 0)
	{
		for ( int i=0; i<m_arComponent.Length; ++i)
		{
			m_arComponent[i].enabled = m_bEnable;
		}
	}
}
