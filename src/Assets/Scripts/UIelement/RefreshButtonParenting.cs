/*
 * Pulls the RefreshButtonReference object under this transform once it has registered and shows
 * the refresh object only after the barrel upgrade tutorial was seen. highlight toggles the main
 * menu's barrel tutorial camera object and, when turning on, records a GoAndLayer entry with 25
 * for every Transform in the refresh object; turning off calls resetLayer on the stored entries.
 */
using UnityEngine;
using System.Collections;

public class RefreshButtonParenting : MiBehaviour 
{
    private static RefreshButtonParenting m_instance = null;
    public static RefreshButtonParenting instance { get { return m_instance; } }

    public GameObject m_gobjRefresh;
    FreezeScreen.GoAndLayer[] m_arGoAndLayer;

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

	private IEnumerator Start()
    {
		while(!RefreshButtonReference.instance) yield return null;

        Transform transRefreshBarrel = RefreshButtonReference.instance.transform;

        transRefreshBarrel.gameObject.SetActive(true);
		transRefreshBarrel.parent = m_transThis;
        transRefreshBarrel.localPosition = Vector3.zero;
        transRefreshBarrel.localRotation = Quaternion.identity;
        transRefreshBarrel.localScale = Vector3.one;

        checkIfActive();
	}

    public void checkIfActive()
    {
        if (Tutorial.instance.GetTutorial(LocaText.Str.tut_barrel_upgrade).m_bSeen)
        {
            m_gobjRefresh.SetActive(true);
        }
        else
        {
            m_gobjRefresh.SetActive(false);
        }
    }

    public void highlight(bool _bHighlight)
    {
        MainMenuCameraMovement.instance.m_gobjCamBarrelTut.SetActive(_bHighlight);

        if (_bHighlight)
        {
            // Includes m_gobjRefresh's own Transform along with its active descendants.
            Transform[] arTrans = m_gobjRefresh.GetComponentsInChildren<Transform>();

            m_arGoAndLayer = new FreezeScreen.GoAndLayer[arTrans.Length + 1];

            for (int i = 0; i < arTrans.Length; ++i)
            {
                m_arGoAndLayer[i] = new FreezeScreen.GoAndLayer(arTrans[i].gameObject,25);
            }
        }
        else
        {
            // Skipped when highlight(true) was never called, since the array is only built there.
            if (m_arGoAndLayer != null)
                for (int i = 0; i < m_arGoAndLayer.Length; ++i)
                {
                    m_arGoAndLayer[i].resetLayer();
                }
        }
    }
}
