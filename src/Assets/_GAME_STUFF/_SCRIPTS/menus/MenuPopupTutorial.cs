/*
 * Shows the tutorial popup. After the base popup opens, it places a tap or multi-tap hand and any
 * number of arrows over world objects seen by the front camera, and puts the message into one of
 * four labels picked by the anchor side. World points go through the front camera to viewport,
 * then to GUI coordinates, and are then shifted by half the screen into the popup's centre-based
 * local space. The UI front camera's active state is saved on show and restored in disable, and
 * arrows are pooled and reused across calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuPopupTutorial : MenuPopup
{
	public UILabel[] m_uiLabel;
	private Action m_actionOnShow = null;
	public GameObject m_gobjHand;
	public GameObject m_gobjHandMultiTap;
	public GameObject m_gobjArrow;
	public MiTween m_miTweenHand;
	public MiTween m_miTweenHandMultiTap;
	private Transform m_transHand;
	private Transform m_transHandMultiTap;
	/// <summary>
	/// Arrow pool; it grows in placeArrows or placeArrow and never shrinks, and hidden arrows are
	/// reused.
	/// </summary>
	private List<Transform> m_lArrows = new List<Transform> ();

	private GUIPosHelperAnchorBottomLeftMainMenu m_guiPosHelper;

	private MenuHandler m_MenuHandler;
	public GameObject[] m_arTutorial;
	public TutorialHighlighting m_TutHighlighting;
	/// <summary>
	/// Active state of the UI front camera before the popup was shown; disable restores it.
	/// </summary>
	bool m_bStateCamFrontBefore;

	protected override void Start() 
	{
		base.Start();
		m_transHand = m_gobjHand.transform;
		m_transHandMultiTap = m_gobjHandMultiTap.transform;
		m_guiPosHelper = GUIPosHelperAnchorBottomLeftMainMenu.instance;
		m_MenuHandler = MenuHandler.instance;

		// All hand objects go to the Clickable layer; showTutorialPopup sets it again each time a
		// hand is shown.
		m_gobjHand.layer = (int)MiLayer.Clickable;
		m_miTweenHand.gameObject.layer = (int)MiLayer.Clickable;
		m_gobjHandMultiTap.layer = (int)MiLayer.Clickable;
		m_miTweenHandMultiTap.gameObject.layer = (int)MiLayer.Clickable;

	}

	public void showTutorialPopup(MenuHandler.State _eNextState, MenuBase.MenuTransition _eMenuTransition, MenuBase _parentMenu, 
	                            UIAnchor.Side _anchor = UIAnchor.Side.Center, 
	                            string _strMessage = "", Action _actionOnNo = null, Action _actionOnYes = null, Action _actionOnShow = null, TutorialElement _tutEle = null)
	{
		base.showPopup(_eNextState, _eMenuTransition, _parentMenu, _strMessage, _actionOnNo, _actionOnYes, false, null);

		m_bStateCamFrontBefore = MenuHandler.instance.m_goUICameraFront.activeInHierarchy;
		m_actionOnShow = _actionOnShow;

		// With no element only the label is set, and hands and arrows keep their previous state.
		if(_tutEle != null)
		{
			if(_tutEle.m_eTutHand != TutorialElement.TutHand.none)
			{
				// The front UI camera is turned on for the hand; disable restores its earlier
				// state.
				MenuHandler.instance.m_goUICameraFront.SetActive(true);
				Vector3 vecHighLightPos;
				// The hand targets the first highlight transform, or the screen centre if there is
				// none.
				if(_tutEle.m_arTransHighlight.Length > 0)
				{
					vecHighLightPos = m_guiPosHelper.viewPortToGUIPos(m_MenuHandler.m_camFront.WorldToViewportPoint(_tutEle.m_arTransHighlight[ 0 ].position));
				}
				else
				{
					vecHighLightPos = new Vector3(m_guiPosHelper.fWidth() / 2.0f, m_guiPosHelper.fHeight() / 2.0f, 0.0f);
				}
				vecHighLightPos += _tutEle.m_v3HandOffset;
				// Example: if the GUI point is (700, 500), the offset is (0, -50, 0), and
				// fWidth()/fHeight() return 1024 and 768, the hand lands at (700, 450) minus (512,
				// 384), which is (188, 66) in local space.
				vecHighLightPos -= new Vector3(m_guiPosHelper.fWidth() / 2.0f, m_guiPosHelper.fHeight() / 2.0f, 0.0f);
				
				if(_tutEle.m_eTutHand == TutorialElement.TutHand.tap)
				{
					m_gobjHandMultiTap.SetActive(false);
					m_transHand.localPosition = vecHighLightPos;
					m_transHand.localRotation = Quaternion.Euler(_tutEle.m_v3HandRotation);
					m_miTweenHand.Start();
					m_gobjHand.SetActive(true);

					m_gobjHand.layer = (int)MiLayer.Clickable;
					m_miTweenHand.gameObject.layer = (int)MiLayer.Clickable;
				}
				else if(_tutEle.m_eTutHand == TutorialElement.TutHand.multitap)
				{
					m_gobjHand.SetActive(false);
					m_transHandMultiTap.localPosition = vecHighLightPos;
					m_transHandMultiTap.localRotation = Quaternion.Euler(_tutEle.m_v3HandRotation);
					m_miTweenHandMultiTap.Start();
					m_gobjHandMultiTap.SetActive(true);

					m_gobjHandMultiTap.layer = (int)MiLayer.Clickable;
					m_miTweenHandMultiTap.gameObject.layer = (int)MiLayer.Clickable;
				}
			}
			else
			{
				m_gobjHand.SetActive(false);
				m_gobjHandMultiTap.SetActive(false);
			}

			//Arrow
			placeArrows(_tutEle);

		}

		// Left uses label 1, Right label 2, Bottom label 3, and the corners, Top and Center use
		// label 0. The other labels are hidden, and an empty message hides the chosen label too.
		// m_uiLabel needs at least four entries, and any other side leaves the labels as they
		// were.
		switch(_anchor) 
		{
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.TopLeft:
			case UIAnchor.Side.Top:
			case UIAnchor.Side.TopRight:
			case UIAnchor.Side.BottomRight:
			case UIAnchor.Side.Center:
					m_uiLabel[0].gameObject.SetActive(true);
					m_uiLabel[0].text = _strMessage;
					if(m_uiLabel[0].text == string.Empty)
					{
						m_uiLabel[0].gameObject.SetActive(false);
					}
					m_uiLabel[1].gameObject.SetActive(false);
					m_uiLabel[2].gameObject.SetActive(false);
					m_uiLabel[3].gameObject.SetActive(false);
				break;
				case UIAnchor.Side.Left:
					m_uiLabel[0].gameObject.SetActive(false);
					m_uiLabel[1].gameObject.SetActive(true);
					m_uiLabel[1].text = _strMessage;
					if(m_uiLabel[1].text == string.Empty)
					{
						m_uiLabel[1].gameObject.SetActive(false);
					}
					m_uiLabel[2].gameObject.SetActive(false);
					m_uiLabel[3].gameObject.SetActive(false);
				break;
				case UIAnchor.Side.Right:
					m_uiLabel[0].gameObject.SetActive(false);
					m_uiLabel[1].gameObject.SetActive(false);
					m_uiLabel[2].gameObject.SetActive(true);
					m_uiLabel[2].text = _strMessage;
					if(m_uiLabel[2].text == string.Empty)
					{
						m_uiLabel[2].gameObject.SetActive(false);
					}
					m_uiLabel[3].gameObject.SetActive(false);
				break;
				case UIAnchor.Side.Bottom:
					m_uiLabel[0].gameObject.SetActive(false);
					m_uiLabel[1].gameObject.SetActive(false);
					m_uiLabel[2].gameObject.SetActive(false);
					m_uiLabel[3].gameObject.SetActive(true);
					m_uiLabel[3].text = _strMessage;
					if(m_uiLabel[3].text == string.Empty)
					{
						m_uiLabel[3].gameObject.SetActive(false);
					}
				break;
			default:
			break;
		}


	}

	/// <summary>
	/// The show action runs only after the base show has finished.
	/// </summary>
	protected override void onShowFinished()
	{
		base.onShowFinished();
		if(m_actionOnShow != null)
		{
			m_actionOnShow();
		}
	}

	protected override void disable()
	{
		// Restored before base.disable runs.
		MenuHandler.instance.m_goUICameraFront.SetActive(m_bStateCamFrontBefore);
		base.disable();
	}

	/// <summary>
	/// Hides every pooled arrow first so arrows from an earlier tutorial do not stay visible, then
	/// places one arrow per m_arTransArrow entry.
	/// </summary>
	public void placeArrows(TutorialElement _tutEle)
	{
		//deactivate all always
		for(int i = 0; i < m_lArrows.Count; i++)
		{
			m_lArrows[i].gameObject.SetActive(false);
		}

		if(_tutEle.m_arTransArrow.Length > 0)
		{
			for(int i = 0; i < _tutEle.m_arTransArrow.Length; i++)
			{
				// Turned on for each arrow; disable restores the saved state.
				MenuHandler.instance.m_goUICameraFront.SetActive(true);
				Vector3 vecHighLightPos = m_guiPosHelper.viewPortToGUIPos(m_MenuHandler.m_camFront.WorldToViewportPoint(_tutEle.m_arTransArrow[ i ].position));
				vecHighLightPos += _tutEle.m_arArrowOffset[i];
				vecHighLightPos -= new Vector3(m_guiPosHelper.fWidth() / 2.0f, m_guiPosHelper.fHeight() / 2.0f, 0.0f);
								
				//add more arrows if needed
				if(m_lArrows.Count <= i)
				{
					GameObject gobjArrowNew = NGUITools.AddChild(m_transDepth.gameObject, m_gobjArrow);
					m_lArrows.Add( gobjArrowNew.transform );
				}

				m_lArrows[ i ].localPosition = vecHighLightPos;
				m_lArrows[ i ].localRotation = Quaternion.Euler(_tutEle.m_arArrowRotation[i]);
				m_lArrows[ i ].gameObject.SetActive(true);
				m_lArrows[ i ].gameObject.layer = (int)MiLayer.Clickable;

				// Passing true includes inactive children, so every part of the arrow gets the
				// Clickable layer.
				Transform[] arrTrans = m_lArrows[ i ].gameObject.GetComponentsInChildren<Transform>(true);
				for(int j = 0; j < arrTrans.Length; j++)
				{
					arrTrans[ j ].gameObject.layer = (int)MiLayer.Clickable;
				}
			}

			
		}
	}

	/// <summary>
	/// Places only arrow 0, using the caller's camera and entry 0 of the offset and rotation
	/// arrays; other pooled arrows stay as they are.
	/// </summary>
	public void placeArrow(Transform _transTarget, TutorialElement _tutEle, Camera _cam)
	{
				MenuHandler.instance.m_goUICameraFront.SetActive(true);
				Vector3 vecHighLightPos = m_guiPosHelper.viewPortToGUIPos(_cam.WorldToViewportPoint(_transTarget.position));
				vecHighLightPos += _tutEle.m_arArrowOffset[0];
				vecHighLightPos -= new Vector3(m_guiPosHelper.fWidth() / 2.0f, m_guiPosHelper.fHeight() / 2.0f, 0.0f);
								
				//add more arrows if needed
				if(m_lArrows.Count <= 0)
				{
					GameObject gobjArrowNew = NGUITools.AddChild(m_transDepth.gameObject, m_gobjArrow);
					m_lArrows.Add( gobjArrowNew.transform );
				}

				m_lArrows[ 0 ].localPosition = vecHighLightPos;
				m_lArrows[ 0 ].localRotation = Quaternion.Euler(_tutEle.m_arArrowRotation[0]);
				m_lArrows[ 0 ].gameObject.SetActive(true);
				m_lArrows[ 0 ].gameObject.layer = (int)MiLayer.Clickable;

				Transform[] arrTrans = m_lArrows[ 0 ].gameObject.GetComponentsInChildren<Transform>(true);
				for(int j = 0; j < arrTrans.Length; j++)
				{
					arrTrans[ j ].gameObject.layer = (int)MiLayer.Clickable;
				}
	}
}
