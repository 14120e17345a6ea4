/*
 * Tracks which of the listed colliders are inside this object's trigger volume. On trigger, it
 * fires the command at the same index in m_triggerablesForColliders for each listed collider that
 * is inside. If none is inside, it fires a fallback command instead.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class ColliderInVolumeTrigger : MiCommand
{
    public List<Collider> m_listCollidersToCheck = new List<Collider>();
    /// <summary>
    /// Parallel to m_listCollidersToCheck: entry i belongs to collider i, so both lists need
    /// matching order and length.
    /// </summary>
    public List<MiCommand> m_triggerablesForColliders = new List<MiCommand>();

    private List<Collider> m_listCollidersInVolume = new List<Collider>();

    public MiCommand m_triggerThisWhenNoCollision;

    public override void Start() {}

    void OnTriggerEnter(Collider _collider)
    {
        // Only listed colliders are tracked, and each one at most once.
        if (m_listCollidersToCheck.Contains(_collider) == true &&
            m_listCollidersInVolume.Contains(_collider) == false)
        {
            m_listCollidersInVolume.Add(_collider);
        }
    }

    void OnTriggerExit(Collider _collider)
    {
        if (m_listCollidersInVolume.Contains(_collider))
        {
            m_listCollidersInVolume.Remove(_collider);
        }
    }

    public override void trigger(float _fOffset = 0.0f)
    {
        bool bColliderInVolume = false;
        for (int i = 0; i < m_listCollidersToCheck.Count; i++)
        {
            // Empty slots are skipped, but they still occupy their index in both lists.
            if (m_listCollidersToCheck[i] == null) continue;
            if (m_listCollidersInVolume.Contains(m_listCollidersToCheck[i]))
            {
                m_triggerablesForColliders[i].trigger();
                bColliderInVolume = true;
            }
        }
        if (!bColliderInVolume && m_triggerThisWhenNoCollision)
        {
            m_triggerThisWhenNoCollision.trigger();
        }
    }
}
