/*
 * Caches the object's Transform in Awake, and trans fills that cache itself if Awake has not run
 * yet.
 */
using UnityEngine;

public class MiBehaviour : MonoBehaviour
{
	protected Transform m_transThis;

	public Transform trans
	{
		get
		{
			if (m_transThis == null)
			{
				m_transThis = transform;
			}
			return m_transThis;
		}
	}

	protected virtual void Awake()
	{
		m_transThis = transform;
	}
}
