/*
 * Moves its camera by hand for the framework's commands. shake sets a timed shake, and
 * cutsceneMode switches between following an info camera and the saved pose. LateUpdate first
 * copies the info camera, if there is one, and then applies the shake on top.
 */
using UnityEngine;

// the camera handler of the framework's commands: shakes its camera for a time and, in cutscene mode,
// shows what a cutscene's info camera shows (its place, rotation and field of view).
public class MiCamHandler : MiBehaviour
{
	private static MiCamHandler s_instance = null;
	public static MiCamHandler instance
	{
		get { return s_instance; }
	}

	public Camera m_cam;

	private Camera m_camInfo;
	private Vector3 m_v3PosBeforeCutscene;
	private Quaternion m_quatRotBeforeCutscene;
	private float m_fFOVBeforeCutscene;

	private float m_fShakeIntensity;
	private float m_fShakeDuration;
	private float m_fShakeTimeLeft;
	private Vector3 m_v3ShakeOffset;

	protected override void Awake()
	{
		base.Awake();
		s_instance = this;
	}

	public void shake(float _fIntensity, float _fDuration)
	{
		m_fShakeIntensity = _fIntensity;
		m_fShakeDuration = _fDuration;
		m_fShakeTimeLeft = _fDuration;
	}

	public void cutsceneMode(bool _bOn, Camera _camInfo)
	{
		if (_bOn)
		{
			// The pose is saved only on entering, so switching info cameras mid-cutscene still
			// restores the pose from before the cutscene.
			if (m_camInfo == null)
			{
				m_v3PosBeforeCutscene = m_transThis.position;
				m_quatRotBeforeCutscene = m_transThis.rotation;
				m_fFOVBeforeCutscene = m_cam.fieldOfView;
			}
			m_camInfo = _camInfo;
		}
		else if (m_camInfo != null)
		{
			m_camInfo = null;
			m_transThis.position = m_v3PosBeforeCutscene;
			m_transThis.rotation = m_quatRotBeforeCutscene;
			m_cam.fieldOfView = m_fFOVBeforeCutscene;
		}
	}

	void LateUpdate()
	{
		if (m_camInfo != null)
		{
			m_transThis.position = m_camInfo.transform.position;
			m_transThis.rotation = m_camInfo.transform.rotation;
			m_cam.fieldOfView = m_camInfo.fieldOfView;
			// The position was just overwritten, so there is no old shake offset to take off.
			m_v3ShakeOffset = Vector3.zero;
		}

		if (m_fShakeTimeLeft > 0f)
		{
			// The last offset is taken off before a new one is added, so the shake never drifts;
			// once the time runs out, the offset is zero and the camera is back.
			m_transThis.position -= m_v3ShakeOffset;
			m_fShakeTimeLeft -= Time.deltaTime;
			m_v3ShakeOffset = Vector3.zero;
			if (m_fShakeTimeLeft > 0f)
			{
				m_v3ShakeOffset = Random.insideUnitCircle * m_fShakeIntensity * (m_fShakeTimeLeft / m_fShakeDuration);
			}
			m_transThis.position += m_v3ShakeOffset;
		}
	}
}
