/*
 * Holds one tutorial's editor-set data, its runtime seen flag and its callbacks, and can move its
 * highlight transforms under an overlay and back.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TutorialElement 
{
	public enum TutHand
	{
		none,
		tap,
		multitap,
	}

	public delegate void delegateAfterTutorial();
	public delegateAfterTutorial m_delegateAfterTutorial;
	public delegateAfterTutorial m_delegateAfterTutorialCancel;


	public string m_sName;
	public int m_iID;
	public bool m_bSeen = false;
	public bool bShowAnytime = false;
	public bool m_bShootPlayer;
	public bool m_bExternalTutFinish = false;
	/// <summary>
	/// Default true: the tutorial still shows when tutorials are switched off.
	/// </summary>
	public bool bCanNotBeSkipped = true;
	public TutHand m_eTutHand = TutHand.none;
	public LocaText.Str m_eTutText;
	public string m_sText = string.Empty;
	public Texture m_BackgroundText;
	public Rect m_Rect = new Rect(100, 100, 100, 100);
	public Vector3 m_v3HandOffset = Vector3.zero;
	public Vector3 m_v3HandRotation = Vector3.zero;
	/// <summary>
	/// m_arArrowOffset and m_arArrowRotation are indexed in step with this array and must be at
	/// least as long.
	/// </summary>
	public Transform[] m_arTransArrow;
	public Vector3[] m_arArrowOffset;
	public Vector3[] m_arArrowRotation;
	public Transform[] m_arTransHighlight;

	private Transform[] m_arTransOldParent;

	public float m_fMinDisplayTime = 1.0f;

	public UIButton[] m_arButtonDeactivate;

	public LocaText.Str[] m_lDependentTutorials;
	public UIAnchor.Side m_Anchor = UIAnchor.Side.Center;
 	/// <summary>
 	/// highlight(true) records each transform's parent before moving it, so highlight(false) needs
 	/// an earlier highlight(true) on the same array. Local scale is saved and written back because
 	/// changing the parent keeps the world scale.
 	/// </summary>
 	public void highlight(bool _bHighlight, Transform _transOverlay = null)
	{
		if(_bHighlight)
			m_arTransOldParent = new Transform[m_arTransHighlight.Length];
		for(int i = 0; i < m_arTransHighlight.Length; i++)
		{
			Vector3 vecScale = m_arTransHighlight[i].localScale;
			m_arTransHighlight[i].gameObject.SetActive(false);
			if(_bHighlight)
			{
				m_arTransOldParent[i] = m_arTransHighlight[i].parent;
				m_arTransHighlight[i].parent = _transOverlay;
			}
			else
			{
				m_arTransHighlight[i].parent = m_arTransOldParent[i];
			}
			m_arTransHighlight[i].gameObject.SetActive(true);
			m_arTransHighlight[i].localScale = vecScale;
		}
	}
}
