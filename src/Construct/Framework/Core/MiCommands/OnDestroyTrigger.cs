/*
 * Fires a command when this object is destroyed during normal play. It stays silent while the
 * application quits or while LoadingHandler reports a state other than Finished.
 */
using UnityEngine;

public class OnDestroyTrigger : MonoBehaviour
{
    public MiCommand m_triggerThis;
    private bool m_bIsQuitting = false;

    void Start()
    {
    }

    void OnApplicationQuit()
    {
        // Unity calls this before objects are destroyed on quit, so OnDestroy can tell quitting
        // apart from normal destruction.
        m_bIsQuitting = true;
    }

    void OnDestroy()
    {
        if (m_bIsQuitting == false && LoadingHandler.CurrentLoadingState == LoadingHandler.LoadingState.Finished)
        {
            if (m_triggerThis)
            {
                m_triggerThis.trigger();
            }
            else
            {
                Debug.LogWarning("Destroy trigger doesn't have existing triggerable! (Could happen on Scene-leave)");
            }
        }
    }
}
