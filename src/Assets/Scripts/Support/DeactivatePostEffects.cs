/*
 * A debug overlay that survives scene loads and shows three on-screen buttons to toggle the
 * SunShafts, FastBloom and DepthOfFieldScatter components on the camera tagged MainCamera. The
 * chosen states are kept in bools and re-applied after every level load, because each scene brings
 * its own camera. The camera's depth texture is switched off whenever neither sun shafts nor
 * depth-of-field scatter is on.
 */
using UnityEngine;

public class DeactivatePostEffects : MonoBehaviour
{
    private enum postEffect
    {
        SUNSHAFT,
        BLOOM,
        DOFSCATTER
    }

    private Rect m_rectButton;
    private float m_fButtonYmin;

    private float m_fRectWidth = 150;
    private float m_fBtnSideRatio = 3;

    private bool m_bPostEffectSunShafts = false;
    private bool m_bPostEffectBloom = false;
    private bool m_bPostEffectDofScatter = false;

	void Awake()
    {
        DontDestroyOnLoad(this);
        // Right-aligned button 150 wide and 150 / 3 = 50 tall, with its top at 50 + 5 = 55.
        m_rectButton = new Rect(Screen.width - m_fRectWidth, m_fRectWidth / m_fBtnSideRatio + 5, m_fRectWidth, m_fRectWidth / m_fBtnSideRatio);

        // The starting top is kept because OnGUI moves the rectangle down for each button.
        m_fButtonYmin = m_rectButton.yMin;
	}

    void OnGUI()
    {
        // OnGUI can run several times per frame, so the rectangle is reset each pass; otherwise
        // the buttons would drift down. The three buttons sit at y 55, 110 and 165.
        m_rectButton.yMin = m_fButtonYmin;
        m_rectButton.yMax = m_fButtonYmin + m_fRectWidth / m_fBtnSideRatio;

        string strText = "SunShafts: " + (m_bPostEffectSunShafts ? "On" : "Off");        
        if (GUI.Button(m_rectButton, strText))
        {
            // A click flips the stored state and applies it to the current camera.
            posteffectsSetActive(postEffect.SUNSHAFT, !m_bPostEffectSunShafts);
        }

        m_rectButton.yMin += m_fRectWidth / m_fBtnSideRatio + 5;
        m_rectButton.yMax += m_fRectWidth / m_fBtnSideRatio + 5;

        strText = "Bloom: " + (m_bPostEffectBloom ? "On" : "Off");
        if (GUI.Button(m_rectButton, strText))
        {
            posteffectsSetActive(postEffect.BLOOM, !m_bPostEffectBloom);
        }

        m_rectButton.yMin += m_fRectWidth / m_fBtnSideRatio + 5;
        m_rectButton.yMax += m_fRectWidth / m_fBtnSideRatio + 5;

        strText = "DoF Scatter: " + (m_bPostEffectDofScatter ? "On" : "Off");
        if (GUI.Button(m_rectButton, strText))
        {
           posteffectsSetActive(postEffect.DOFSCATTER, !m_bPostEffectDofScatter);
        }
    }

    void OnLevelWasLoaded()
    {
        Debug.Log("level loaded");

        // The camera is new after a level load, so all three stored states are applied again.
        posteffectsSetActive(postEffect.SUNSHAFT, m_bPostEffectSunShafts);
        posteffectsSetActive(postEffect.BLOOM, m_bPostEffectBloom);
        posteffectsSetActive(postEffect.DOFSCATTER, m_bPostEffectDofScatter);
    }

    private void posteffectsSetActive(postEffect _effect, bool _bValue)
    {
        GameObject objCam = GameObject.FindWithTag("MainCamera");

        switch(_effect)
        {
            case postEffect.SUNSHAFT:
                m_bPostEffectSunShafts = _bValue;
                SunShafts objSunShafts = objCam.GetComponent<SunShafts>();

                if (objSunShafts != null)
                {
                    objSunShafts.enabled = m_bPostEffectSunShafts;
                }
                break;

            case postEffect.BLOOM:
                m_bPostEffectBloom = _bValue;
                FastBloom objBloom = objCam.GetComponent<FastBloom>();

                if (objBloom != null)
                {
                    objBloom.enabled = m_bPostEffectBloom;
                }
                break;

            case postEffect.DOFSCATTER:
                m_bPostEffectDofScatter = _bValue;
                DepthOfFieldScatter objDofScatter = objCam.GetComponent<DepthOfFieldScatter>();

                if (objDofScatter != null)
                {
                    objDofScatter.enabled = m_bPostEffectDofScatter;
                }
                break;
        }

        // The depth texture is kept while sun shafts or depth-of-field scatter is on; bloom does
        // not affect this choice.
        Camera objComponentCameraa = objCam.GetComponent<Camera>();
        if(objComponentCameraa != null
            && m_bPostEffectDofScatter == false
            && m_bPostEffectSunShafts == false)
        {
            objComponentCameraa.depthTextureMode = DepthTextureMode.None;
        }
        else
        {
            objComponentCameraa.depthTextureMode = DepthTextureMode.Depth;
        }        
    }
}
