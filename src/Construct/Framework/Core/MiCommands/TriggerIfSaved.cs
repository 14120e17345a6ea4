/*
 * Each instance adds one to a static count when it awakes. If bSaved reports true, it also adds to
 * a second static count and fires its command at once. Its own trigger does nothing.
 */
using UnityEngine;

public class TriggerIfSaved : MiCommand
{
    public string m_strUniqueID = string.Empty;
    public MiCommand m_triggerIfSaved;

    public static int s_iCountOfSaveTriggers = 0;
    public static int s_iCountOfSaveTriggersSaved = 0;
    /// <summary>
    /// Zeroes both static counts, which otherwise keep growing across instances.
    /// </summary>
    public static void reset()
    {
        s_iCountOfSaveTriggers = 0;
        s_iCountOfSaveTriggersSaved = 0;
    }

    protected override void Awake()
    {
        s_iCountOfSaveTriggers++;
        base.Awake();
        triggerIfSaved();
    }

    void triggerIfSaved()
    {
        if (bSaved())
        {
            s_iCountOfSaveTriggersSaved++;
            m_triggerIfSaved.trigger();
        }
    }

    public override void trigger(float _fOffset = 0.0f) {}

    bool bSaved()
    {
        return false;
    }
}
