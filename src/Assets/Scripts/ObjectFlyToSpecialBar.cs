/*
 * Coroutine that flies a UI object from where it spawned to the special bar's on-screen position,
 * then triggers a command and destroys itself. The duration comes from the last key of m_acFly,
 * and that curve's value is added as a sideways x offset along the way. The flight ends early once
 * within c_fMinDisToUI of the target. After the command fires, it waits one second before
 * destroying itself.
 */
using UnityEngine;using System.Collections;
using System;using System.Collections.Generic;
public class ObjectFlyToSpecialBar : MiBehaviour
{
public const float c_fMinDisToUI=.1f;
private float fFlyTime;
public AnimationCurve m_acFly;
public float m_fSpeedUI;
public MiCommand m_cmdTriggerOnTarget;
private IEnumerator Start(){float fTime=0;fFlyTime=m_acFly[m_acFly.length-1].time;
Vector3 v3StartPos=m_transThis.localPosition;
Vector3 v3TargetPos=GUIPosHelperAnchorBottomLeft.instance.viewPortToGUIPos
(MenuHandler.instance.m_goUICameraFront.camera.
WorldToViewportPoint(SpecialBar.instance.transform.position));
while(fTime<fFlyTime){fTime+=Time.deltaTime*m_fSpeedUI;
Vector3 v3NewPos=Vector3.Lerp(v3StartPos,v3TargetPos,fTime);
v3NewPos.x+=m_acFly.Evaluate(fTime);
m_transThis.localPosition=v3NewPos;
if(Vector3.Distance(v3TargetPos,m_transThis.localPosition)<c_fMinDisToUI){break;}
yield return null;}m_cmdTriggerOnTarget.trigger();yield return new WaitForSeconds(1);Destroy(gameObject);}
}
