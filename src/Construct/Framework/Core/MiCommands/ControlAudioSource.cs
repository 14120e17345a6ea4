/*
 * On trigger, plays, stops or pauses the assigned AudioSource as chosen by m_eCommand. The source
 * must be assigned beforehand, because nothing here looks it up.
 */
using UnityEngine;

public class ControlAudioSource : MiCommand
{
    public AudioSource m_audioSource;

    public enum Command
    {
        play,
        stop,
        pause
    }
    public Command m_eCommand;

    public override void trigger(float _fOffset = 0.0f)
    {
        switch (m_eCommand)
        {
            case Command.play:
                m_audioSource.Play();
                break;
            case Command.stop:
                m_audioSource.Stop();
                break;
            case Command.pause:
                m_audioSource.Pause();
                break;
            default:
                break;
        }
    }
}
