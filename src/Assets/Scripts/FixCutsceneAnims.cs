/*
 * Holds inspector-set animation clips, rig transforms and a debug flag, with no logic.
 */
using UnityEngine;

public class FixCutsceneAnims : MonoBehaviour
{
    public AnimationClip[] m_arAnimationClip;
    public Transform[] m_arTransRigs;

    public bool m_bDebug;
}
