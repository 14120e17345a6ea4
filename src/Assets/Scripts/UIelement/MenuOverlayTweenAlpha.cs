/*
 * Fades the overlay with a TweenAlpha and polls its alpha each frame to finish: showing becomes
 * Active at full alpha, hiding disables the object at zero.
 */
using UnityEngine;
using System.Collections;

public class MenuOverlayTweenAlpha : MenuOverlay
{	
    public TweenAlpha m_tweenAlpha;
	
	protected override void startShowTransition()
	{
        m_tweenAlpha.PlayForward();
        // Cancels a pending finish from the opposite fade, so an interrupted hide cannot switch
        // the object off after a new show.
        StopAllCoroutines();
        StartCoroutine(onShowFinishedCoro());
	}
	
	protected override void startHideTransition()
	{
        m_tweenAlpha.PlayReverse();
        StopAllCoroutines();
        StartCoroutine(onHideFinishedCoro());
	}

    protected virtual IEnumerator onShowFinishedCoro()
    {
        while (m_tweenAlpha.alpha < 1f)
            yield return null;

        CurrentOverlayState = OverlayState.Active;
    }

    protected virtual IEnumerator onHideFinishedCoro()
    {
        while (m_tweenAlpha.alpha > 0f)
            yield return null;

        disable();
    }
}
