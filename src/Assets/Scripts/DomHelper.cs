/*
 * On each left mouse press, asks CameraGame to freeze the screen for 3 seconds with m_arFreeze, if
 * an instance exists.
 */
using UnityEngine;

public class DomHelper : MonoBehaviour
{
	public GameObject[] m_arFreeze;
	
	void Start()
	{
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(CameraGame.instance != null)
			{
				CameraGame.instance.freezeScreen(3.0f, this.m_arFreeze, null);
			}
		}
	}
}
