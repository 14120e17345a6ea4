/*
 * Shows one randomly picked word on a label with a random tilt, pinned on the GUI to a world point
 * offset from where the object started. Start draws an offset with random length in a random
 * direction and reparents the label under a bottom-left GUI anchor. Each LateUpdate then projects
 * that fixed world target through the camera to viewport space and converts it to anchor-local
 * coordinates. The second class does the same with the main-menu anchor and camera.
 */
using UnityEngine;

public class SoundwordObject : MiBehaviour
{
	public	UILabel			m_UILabel;
	public	Vector2			m_v2RandomPosition;
	public	Vector2			m_v2RandomRotation;
	
	public	string[]		m_strSoundwords;
	
	private	Vector3			m_v3StartPos;
	private	Vector3			m_v3TargetPos;
	
	// ################################################################################
	
	void Start()
	{
		// Read before reparenting, while it is still the spawn position.
		m_v3StartPos = m_transThis.position;
		
		Vector2	v2 = v2NewPosition();
		m_v3TargetPos = new Vector3( m_v3StartPos.x + v2.x, m_v3StartPos.y + v2.y, m_v3StartPos.z);
		m_transThis.eulerAngles = new Vector3( 0, 0, Random.Range( m_v2RandomRotation.x, m_v2RandomRotation.y));
		// The integer Random.Range excludes the upper bound, so every index is valid; an empty
		// array throws.
		m_UILabel.text = m_strSoundwords[ Random.Range( 0, m_strSoundwords.Length)];
		
		m_transThis.parent = GUIPosHelperAnchorBottomLeft.instance.gameObject.transform;
		// Reparenting keeps the world scale, so local scale is reset to match the anchor.
		m_transThis.localScale = Vector3.one;
	}
	
	public void LateUpdate()
	{
		Vector3	v3 = GUIPosHelperAnchorBottomLeft.instance.viewPortToGUIPos( CameraGame.instance.m_cam.WorldToViewportPoint( m_v3TargetPos));
		// Depth is dropped so the label lies on the GUI plane.
		v3.z = 0;
		m_transThis.localPosition = v3;
	}
	
	private Vector2 v2NewPosition()
	{
		float	fDist	= Random.Range( m_v2RandomPosition.x, m_v2RandomPosition.y);
		// Normalizing keeps only the direction, e.g. a range of (1, 3) that draws 2 gives an
		// offset of length 2.
		Vector2	v2		= Random.insideUnitCircle.normalized * fDist;
		
		return v2;
	}
}


public class SoundwordObjectMainMenu : MiBehaviour
{
	public	UILabel			m_UILabel;
	public	Vector2			m_v2RandomPosition;
	public	Vector2			m_v2RandomRotation;
	
	public	string[]		m_strSoundwords;
	
	private	Vector3			m_v3StartPos;
	private	Vector3			m_v3TargetPos;
	
	private	Vector3			m_v3CamPos = new Vector3( -100.0f, 200.0f, 0.0f);
	
	// ################################################################################
	
	void Start()
	{
		m_v3StartPos = m_transThis.position;
		
		Vector2	v2 = v2NewPosition();
		m_v3TargetPos = new Vector3( m_v3StartPos.x + v2.x, m_v3StartPos.y + v2.y, m_v3StartPos.z);
		m_transThis.eulerAngles = new Vector3( 0, 0, Random.Range( m_v2RandomRotation.x, m_v2RandomRotation.y));
		m_UILabel.text = m_strSoundwords[ Random.Range( 0, m_strSoundwords.Length)];
		
		m_transThis.parent = GUIPosHelperAnchorBottomLeftMainMenu.instance.gameObject.transform;
		m_transThis.localScale = Vector3.one;
	}
	
	public void LateUpdate()
	{
		// Same projection as in game, but through the main-menu camera and anchor.
		Vector3	v3 = GUIPosHelperAnchorBottomLeftMainMenu.instance.viewPortToGUIPos( MainMenuCameraMovement.instance.camera.WorldToViewportPoint( m_v3TargetPos));
		v3.z = 0;
		m_transThis.localPosition = v3;
	}
	
	private Vector2 v2NewPosition()
	{
		float	fDist	= Random.Range( m_v2RandomPosition.x, m_v2RandomPosition.y);
		Vector2	v2		= Random.insideUnitCircle.normalized * fDist;
		
		return v2;
	}
}
