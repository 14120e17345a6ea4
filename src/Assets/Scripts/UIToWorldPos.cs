/*
 * Maps this object's on-screen position in m_camUI into a world point at a given depth in front of
 * another camera.
 */
using UnityEngine;

public class UIToWorldPos : MiBehaviour
{ 
    public Camera m_camUI;
    private Transform m_transCam;

    private Vector3 m_v3WorldPos; // reused
    private int m_iLastFrame = -1;

    protected override void Awake()
    {
        m_transCam = m_camUI.transform;
        base.Awake();
    }

    public Vector3 v3WorldPos(Camera _cam, float _fZ)
    {
        // The result is cached per frame, so later calls in the same frame return the first
        // result, whatever camera or z they pass.
        if (Time.frameCount != m_iLastFrame)
        {
			m_v3WorldPos = m_camUI.WorldToViewportPoint(m_transThis.position);
			// The viewport z is the distance along z from the target camera to _fZ.
			m_v3WorldPos.z = Mathf.Abs(_cam.transform.position.z - _fZ);
			m_v3WorldPos = _cam.ViewportToWorldPoint(m_v3WorldPos);
			m_iLastFrame = Time.frameCount;
        }
        return m_v3WorldPos;
    }

}
