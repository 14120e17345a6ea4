/*
 * Spawns a floating score label over a world target: each display call instantiates the prefab
 * under the bottom-left GUI anchor and hands it the target, text, offset and game camera.
 */
using UnityEngine;

public class DisplayScore : MiBehaviour
{
public Vector3 m_v3Offset;
static
	DisplayScore		m_instance;

public GameObject m_gobjPerfectObject;
		Camera				m_cam;
		Transform			m_transTarget;
		Vector3				m_v3TargetPos;
public static DisplayScore instance { get{ return m_instance; }}

protected override void Awake()
{
	base.Awake();
	// The first instance becomes the static one; later copies only log an error and stay alive.
	if(m_instance == null)
		m_instance = this;
	else
		Debug.LogError("PlayerGuide already in scene: ", transform);
}

void Start()
{
	m_cam = CameraGame.instance.m_cam;
}

public void display(Transform _transTarget, string _strValue, bool _bPerfect = true)
{
	m_cam =	CameraGame.instance.m_cam;
	GameObject gobjPerfectObject = NGUITools.AddChild(GUIPosHelperAnchorBottomLeft.instance.gameObject,m_gobjPerfectObject);
	gobjPerfectObject.GetComponent<PerfectObject>().init(_transTarget, _strValue, m_v3Offset, m_cam, _bPerfect);
}

}
