/*
 * On trigger, calls teleport on the player singleton.
 */
using UnityEngine;

public class CmdPlayerTeleport : MiCommand
{
    public Transform m_tranTarget;

    public override void trigger(float _fOffset = 0.0f)
    {
        MiPlayer.instance.teleport();
    }
}
