/*
 * Overlay that can be moved to a given depth: setDepth writes the negated value to the panel depth
 * and the value itself to local z, and 0 restores the z read at Start.
 */
using UnityEngine;

public class MenuOverlayPopup : MenuOverlayTweenAlpha
{
    public UIPanel m_uiPanelThis;

    private Vector3 m_v3Position;
    private int m_iStartDepth;

    protected override void Start()
    {
        m_iStartDepth = (int)m_transThis.localPosition.z;
        base.Start();
    }

    public void setDepth(int _iDepth = 0)
    {
        if (_iDepth == 0)
            _iDepth = m_iStartDepth;

        m_uiPanelThis.depth = -_iDepth;

        m_v3Position = m_transThis.localPosition;
        m_v3Position.z = _iDepth;
        m_transThis.localPosition = m_v3Position;
    }
}
