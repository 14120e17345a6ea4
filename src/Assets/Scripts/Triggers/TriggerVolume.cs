/*
 * Fires a MiCommand, with the other collider and a zero offset, when a collider enters this
 * trigger, and another when one leaves.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerVolume : MonoBehaviour {

    public MiCommand m_miCommand;
    public MiCommand m_miCommandOnLeave;

    private Collider m_collider;

    public bool m_bOnce = true;

    public Collider m_coll { get { return m_collider; } }

    private void Start()
    {
        m_collider = collider;
    }

    protected virtual void OnTriggerEnter(Collider _collider)
    {
        enter(_collider);
    }

    protected void enter(Collider _collider)
    {
        if (m_miCommand != null)
        {
            m_miCommand.trigger(_collider, 0f);

            // The collider is switched off only after a command actually fired; a null command
            // leaves the volume armed, and enter and exit share this one flag.
            if (m_bOnce)
                disable();
        }
    }

    protected virtual void OnTriggerExit(Collider _collider)
    {
        exit(_collider);
    }

    protected void exit(Collider _collider)
    {
        if (m_miCommandOnLeave != null)
        {
            m_miCommandOnLeave.trigger(_collider, 0f);

            if (m_bOnce)
                disable();
        }
    }

    private void disable()
    {
        m_collider.enabled = false;
    }
}
