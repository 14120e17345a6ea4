using UnityEngine;

public class CmdMaterialSwitch : MiCommand 
{
	public Renderer 				m_renderer;
	public Material					m_mat;

	public override void trigger( float _fOffset = 0)
	{
		// Sets the renderer's first material; other slots keep theirs.
		m_renderer.material = m_mat;
	}
}
