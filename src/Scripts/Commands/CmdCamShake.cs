/*
 * Shakes the camera through the shared MiCamHandler with this command's intensity and duration.
 */
using UnityEngine;

public class CmdCamShake : MiCommand
{
	private static MiCamHandler 	s_miCamHandler;

	public float					m_fIntensity	= 0.5f;
	public float					m_fDuration		= 0.126f;

	public override void Start()
	{
		base.Start();

		// One cached handler serves all instances.
		if ( s_miCamHandler == null)
		{
			s_miCamHandler = MiCamHandler.instance;
		}
	}

	public override void trigger( float _fOffset = 0)
	{
		s_miCamHandler.shake( m_fIntensity, m_fDuration);
	}
}
