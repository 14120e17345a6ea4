/*
 * On trigger, shows the tutorial text selected by m_strTutorial.
 */
using UnityEngine;

public class CmdTutorial : MiCommand
{
   public LocaText.Str m_strTutorial;

   public override void trigger(float _fOffset) {
      Tutorial.instance.display(m_strTutorial);
   }
}
