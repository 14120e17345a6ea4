/*
 * On trigger, asks the music singleton to fade to the configured layer.
 */
using UnityEngine;

public class CmdFadeToMusicLayer : MiCommand
{
    public int m_iLayer = 1;

    public override void trigger(float _fDelay)
    {
        MiMusic.instance.fadeToLayer(m_iLayer);
    }
}
