/*
 * A global player handle that the most recently awakened MiPlayer takes over. Subclasses must
 * override teleport, since the base version only logs an error.
 */
using UnityEngine;

public class MiPlayer : MiBehaviour
{
    private static MiPlayer m_instance;

    public static MiPlayer instance
    {
        get { return m_instance; }
    }

    protected override void Awake()
    {
        m_instance = this;
        base.Awake();
    }

    public virtual void teleport()
    {
        Debug.LogError("implement me!");
    }
}
