/*
 * Switches MiCamHandler's cutscene mode on or off with the given camera when triggered.
 */
using UnityEngine;

public class UseCutsceneCamera : MiCommand 
{
	public bool 				m_bOn 			= true;
	public Camera				m_camInfo;

	private static MiCamHandler	s_miCamHandler;
	
	protected override void Awake()
	{
		base.Awake();

		if( m_bOn && m_camInfo == null)
		{
			Debug.LogError( "m_camInfo not set");
		}

		// Disabled at Awake so the camera does not render on its own from the start.
		if ( m_camInfo != null)
		{
			m_camInfo.enabled = false;
		}
	}

	public override void Start()
	{
		base.Start();

		if ( s_miCamHandler == null)
		{
			s_miCamHandler = MiCamHandler.instance;
		}
	}

	public override void trigger( float _fOffset = 0)
	{
		s_miCamHandler.cutsceneMode( m_bOn, m_camInfo);
	}
}
