/*
 * UI label pinned to a world position: init stores the target's position once, so the label does
 * not follow the target afterwards. Each LateUpdate projects that point plus the offset through
 * the given camera into GUI space. The label is shown there when the converted z is positive and
 * hidden otherwise. init can also trigger a "perfect" command.
 */
using UnityEngine;
public class PerfectObject : MiBehaviour
{
public UILabel m_UILabel;
public GameObject m_gobjFlyToPerfectBar;
public MiCommand m_cmdPerfect;
public float m_fDelay=.5f;
private GUIPosHelperAnchorBottomLeft m_guiPosHelper;
private Transform m_transTarget;
private Vector3 m_v3TargetPos;
private Vector3 m_v3Offset;
private Camera m_cam;
public void init(Transform _transTarget,string _strValue,Vector3 _v3Offset,Camera _cam,bool _bPerfect){m_UILabel.text=_strValue;m_transTarget=_transTarget;m_v3TargetPos=_transTarget.position;
m_v3Offset=_v3Offset;m_cam=_cam;
if(_bPerfect&&m_cmdPerfect){m_cmdPerfect.trigger();}
m_guiPosHelper=GUIPosHelperAnchorBottomLeft.instance;}
public void LateUpdate(){if(m_transTarget){Vector3 v3GUIPos=m_guiPosHelper.viewPortToGUIPos(m_cam.WorldToViewportPoint(m_v3TargetPos+m_v3Offset));
if(v3GUIPos.z>0){if(!m_UILabel.enabled){m_UILabel.enabled=true;}v3GUIPos.z=0;m_transThis.localPosition=v3GUIPos;}
else{if(m_UILabel.enabled){m_UILabel.enabled=false;}}}}
}
