/*
 * Places this object horizontally under a world-space transform on the main menu, once only, by
 * projecting the transform through the menu camera into GUI space and keeping its own y and z.
 */
using UnityEngine;

public class PlaceXUnderCharacter : MiBehaviour 
{
	public float m_fXOffset;
	private bool m_bSet;
	public void updateButtonPos(Transform _transPos)
	{
		// After one successful placement every later call does nothing, even if the target has
		// moved; the early returns below leave m_bSet false, so a call made before both singletons
		// exist can be retried.
		if(m_bSet)
			return;

		if(GUIPosHelperAnchorBottomLeftMainMenu.instance == null)
			return;

		if(MainMenuCameraMovement.instance == null)
			return;

		// The world position goes to viewport coordinates through the main menu camera, then into
		// GUI coordinates; only x is used, plus m_fXOffset.
		Vector3 vecPos = GUIPosHelperAnchorBottomLeftMainMenu.instance.viewPortToGUIPos(MainMenuCameraMovement.instance.camera.WorldToViewportPoint(_transPos.position));
		
		m_transThis.localPosition = new Vector3(vecPos.x + m_fXOffset, 
												m_transThis.localPosition.y, 
												m_transThis.localPosition.z);

		m_bSet = true;
	}
}
