/*
 * Shows chosen objects through a separate camera. tutHighlight puts each object into the no-freeze
 * layer through FreezeScreen.GoAndLayer, copies the source camera's projection settings and turns
 * the camera on. resetTutHighlight calls resetLayer on each object and turns the camera off.
 */
using UnityEngine;

public class TutorialHighlighting : MonoBehaviour 
{
	public Camera m_camTutHighlight;
	public int m_iNoFreezeLayer;
	private FreezeScreen.GoAndLayer[] m_arGoAndLayer;

	void Awake()
	{
		m_camTutHighlight.enabled = false;
		// An event mask of 0 keeps this camera from sending mouse events.
		m_camTutHighlight.eventMask = 0;
	}

	public void tutHighlight(Camera _camInfo, GameObject[] _arVisible)
	{
		m_arGoAndLayer = new FreezeScreen.GoAndLayer[_arVisible.Length];
		for(int i = 0; i < _arVisible.Length;i++)
		{
			m_arGoAndLayer[i] = new FreezeScreen.GoAndLayer(_arVisible[i], m_iNoFreezeLayer);
		}

		m_camTutHighlight.fieldOfView = _camInfo.fieldOfView;
		m_camTutHighlight.nearClipPlane = _camInfo.nearClipPlane;
		m_camTutHighlight.farClipPlane = _camInfo.farClipPlane;					
		enableCam(); 		
	}

	void enableCam()
	{		
		m_camTutHighlight.enabled = true;	
	}
	
	public void resetTutHighlight()
	{
		if(m_arGoAndLayer != null)
		{
			for(int i = 0; i < m_arGoAndLayer.Length;i++)
			{
				m_arGoAndLayer[i].resetLayer();
			}
		}
		m_camTutHighlight.enabled = false;
	}
}
