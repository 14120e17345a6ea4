/*
 * Forwards to m_cmd with no offset, and only when killerTrackParticleNotOnDevice returns false.
 */
using UnityEngine;

public class CmdOnDevice : MiCommand
{
   public MiCommand m_cmd;

   public override void trigger(float _fOffset) {

      if (SupportedDevicesFlags.killerTrackParticleNotOnDevice() == false)
         m_cmd.trigger();
   }
}
