/*
 * On trigger, sets the sorting order of this object's Renderer to m_iLayer.
 */
using UnityEngine;

public class CmdSetRenderQueue : MiCommand
{
   public int m_iLayer;

   public override void trigger(float _fOffset) {
      m_transThis.GetComponent<Renderer>().sortingOrder = m_iLayer;
   }
}
