/*
 * On Awake, turns the LIGHTPROBES_ON shader keyword on and LIGHTPROBES_OFF off globally.
 */
using UnityEngine;

public class CheckForLightProbes : MonoBehaviour
{
    void Awake()
    {
        Shader.EnableKeyword("LIGHTPROBES_ON");
        Shader.DisableKeyword("LIGHTPROBES_OFF");
    }
}
