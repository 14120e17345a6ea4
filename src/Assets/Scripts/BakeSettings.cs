/*
 * Holds inspector values for scene baking: occlusion culling and its far clip, navmesh, lightmap
 * resolution, and bounce, bake-light, shadow and sky intensities. The game-light fields keep the
 * directional light values used at runtime. SetDataFromDirectionalLight copies those values from
 * an existing light.
 */
using UnityEngine;

public class BakeSettings : MonoBehaviour
{
    public BakeSettings_LightProbes m_LightProbeSettings;

	public bool m_bExecuteOcclusionBake = true;
	public float m_fOCFarClip = 600;
	
	public bool m_bExecuteNavMeshBake = true;
    public float m_fLightmapResolution = 10f;

    public float m_fBounceIntensity = 1f;
    public float m_fBakeLightIntensity = 0.6f;
    public float m_fBakeShadowStrength = 0.85f;
    public float m_fSkyLightIntensity = 0.1f;

    // --GAME--LIGHT--SETTINGS

    public Color m_gameLightColor = Color.white;
    public float m_gameLightIntensity = 0.4f;
    public float m_gameShadowStrength = 1f;

    public void SetDataFromDirectionalLight(Light _dir)
    {
        m_gameLightColor = _dir.color;
        m_gameLightIntensity = _dir.intensity;
        m_gameShadowStrength = _dir.shadowStrength;

    }
}
