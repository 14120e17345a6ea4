/*
 * Punch component whose only method, bPunsh, returns true every time.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour 
{
	private float m_fLastPunch = float.MinValue;

	public float m_fPunshInterval = 0.3f;


	public bool bPunsh ()
	{
		return true;
	}

}
