/*
 * Passes enter and exit events to the base handlers only for colliders whose layer bit is set in
 * m_flagMask.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerVolumeMasked : TriggerVolume {

    [HideInInspector]
    public int m_flagMask = -1;

    protected override void OnTriggerEnter(Collider _collider)
    {
        // Layer 8 tests bit 256; the default -1 passes every layer.
        if ((m_flagMask & (1 << _collider.gameObject.layer)) != 0)
        {
            enter(_collider);
        }
    }

    protected override void OnTriggerExit(Collider _collider)
    {
        if ((m_flagMask & (1 << _collider.gameObject.layer)) != 0)
        {
            exit(_collider);
        }
    }
}
