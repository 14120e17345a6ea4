/*
 * On trigger, detaches the given transform from its parent while keeping its world pose.
 */
using UnityEngine;

public class CmdUnparent : MiCommand
{
    public Transform m_transUnparent;

    public override void trigger(float _fOffset = 0.0f)
    {
        m_transUnparent.parent = null;
    }
}
