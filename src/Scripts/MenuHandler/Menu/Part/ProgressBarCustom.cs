/*
 * Sets a mesh's shader fill and plays an update particle when the fill grows, plus a bonus
 * particle while an XP booster is active. The first call only sets the baseline, and a full bar
 * counts as zero for the next comparison.
 */
using UnityEngine;

public class ProgressBarCustom : MonoBehaviour
{
    #region inspector vars
	public MeshRenderer m_renderer;
    #endregion

    #region inspector vars
    [SerializeField]
    public ParticleSystem m_psUpdate;
    #endregion

    #region inspector vars
    [SerializeField]
    public ParticleSystem m_psUpdateBonus;
    #endregion

    #region privateVars
    private float m_fValueBefore;
    private Material m_mat;

    private bool m_bFirstUpdate = true;
    #endregion

    #region MonoBehaviour

    void Awake()
    {
		m_mat = new Material(m_renderer.material);
		m_renderer.material = m_mat;
		// The baseline for the first comparison is the material's current fill.
		m_fValueBefore = m_mat.GetFloat("_Fill");
	}

    #endregion

    #region public
    public void updateProgress(float _fValue)
    {   
        // The first call never plays particles, and neither does a value that did not grow.
        if (m_psUpdate && _fValue > m_fValueBefore && m_bFirstUpdate == false)
        {
            m_psUpdate.Play();

            if (GameState.Instance.m_bXPBoosterActive)
            {
                m_psUpdateBonus.Play();
            }
        }

		m_mat.SetFloat("_Fill", _fValue);

		m_fValueBefore = _fValue;
		// A full bar is remembered as 0, so after 1.0 the next value 0.2 counts as growth and
		// plays the particles.
		if (m_fValueBefore == 1.0f)
		{
			m_fValueBefore = 0.0f;
		}

		if (m_bFirstUpdate)
		{
			m_bFirstUpdate = false;
		}
    }

    #endregion private
}
