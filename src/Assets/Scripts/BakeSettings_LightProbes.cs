/*
 * Holds inspector values for a light-probe bake: a useLights mode plus an intensity multiplier and
 * sky, bounce and directional intensities.
 */
using UnityEngine;

public class BakeSettings_LightProbes : MonoBehaviour {

    public enum useLights
    {
        normalLights = 0,
        dimAllLights = 1,
        disablePointlights = 2,
    }

    public useLights m_lightSettings;

    public float m_fIntensityMultiplier = 1f;
    public float m_fSkylightIntensity = 0.1f;
    public float m_fBounceIntensity = 1f;
    public float m_fDirectionallightIntensity = 0.6f;
}
