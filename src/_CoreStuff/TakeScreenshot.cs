/*
 * Holds m_iSuperSize, default 4; its Update does nothing.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	public int m_iSuperSize = 4;
	
	void Update () {
	}
}
