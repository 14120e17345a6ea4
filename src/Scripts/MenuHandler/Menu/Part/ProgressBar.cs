/*
 * Drives a fill shader on a UI texture, writing the _Fill value to the texture's own material copy
 * and to NGUI's draw-call material.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    #region inspector vars
    [SerializeField]
    public UITexture m_uiProgressBar;
	#endregion

    #region privateVars
    private Material m_mat;

    #endregion

    #region MonoBehaviour

    void Awake()
    {
		m_mat = new Material(m_uiProgressBar.material);
		m_uiProgressBar.material = m_mat;
	}

    #endregion

    #region public
    public void updateProgress(float _fValue)
    {
        m_mat.SetFloat("_Fill", _fValue);
        if (m_uiProgressBar.drawCall)
        {
            // Also written to the draw call's material, so the new fill shows before NGUI rebuilds
            // it.
            m_uiProgressBar.drawCall.dynamicMaterial.SetFloat("_Fill", _fValue);
        }
    }

    #endregion private
}
