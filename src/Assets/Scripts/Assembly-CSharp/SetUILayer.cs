/*
 * Each frame, if this object's layer differs from m_Layer, assigns m_Layer to every listed object.
 */
using UnityEngine;

public class SetUILayer : MiBehaviour
{
	public MiLayer m_Layer;

	public GameObject[] m_arGameObjects;

	private void Update()
	{
		if (m_transThis.gameObject.layer != (int)m_Layer)
		{
			for (int i = 0; i < m_arGameObjects.Length; i++)
			{
				m_arGameObjects[i].layer = (int)m_Layer;
			}
		}
	}
}
