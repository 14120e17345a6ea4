/*
 * On trigger, hands its layer clips to the music singleton to start layered music.
 */
using UnityEngine;

public class CmdStartLayerMusic : MiCommand
{
    public AudioClip[] m_arAcLayer;

    public override void trigger(float _fDelay)
    {
        MiMusic.instance.startMusikLayer(m_arAcLayer);
    }
}
