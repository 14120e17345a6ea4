using UnityEngine;

public class SetTargetFPS : MonoBehaviour
{
    /// <summary>
    /// target fps
    /// </summary>
    public int m_iTargetFPS = 60;

	/// <summary>
    /// on awake change the target fps
    /// </summary>
	void Awake()
    {
        // Applied once on Awake; changing the field later has no effect.
        Application.targetFrameRate = m_iTargetFPS;
	}
}
