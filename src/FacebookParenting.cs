/*
 * Takes the FBMenu object once it exists, moves it under this object with a reset local transform,
 * then hides the invite and messages objects; the static instance points at whichever object ran
 * Awake last.
 */
using System.Collections;
using System.Collections.Generic;

public class FacebookParenting : MiBehaviour
{

    private static FacebookParenting m_instance = null;

    public UnityEngine.GameObject m_gobjMessages;
    public UnityEngine.GameObject m_gobjInvite;

    public MiTween m_tweenMessage;

    public static FacebookParenting instance
    {
        get
        {
            return m_instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

    IEnumerator Start()
    {
        // Polls once per frame, because FBMenu.instance may still be null when this Start begins.
        while (FBMenu.instance == null)
        {
            yield return null;
        }

        var transFB = FBMenu.instance.transform;
        transFB.gameObject.SetActive(true);
        transFB.parent = m_transThis;
        transFB.localPosition = UnityEngine.Vector3.zero;
        transFB.localRotation = UnityEngine.Quaternion.identity;
        transFB.localScale = UnityEngine.Vector3.one;
        checkIfActive();
    }

    public void checkIfActive()
    {
        m_gobjInvite.SetActive(false);
        m_gobjMessages.SetActive(false);
    }
}
