/*
 * Fades a menu in and out with a TweenAlpha for MenuBase's transitions. Forward and Backward
 * behave the same for show and hide, while toggle fades in going Forward and out going Backward;
 * MenuTransition.None sets alpha directly and finishes at once. Animated cases wait in a coroutine
 * that polls alpha each frame and then call the matching MenuBase finish method.
 */
using UnityEngine;
using System.Collections;

public class MenuTweenAlpha : MenuBase
{
    public TweenAlpha m_tweenAlpha;

    protected override void startShowTransition(MenuTransition _eMenuTransition)
    {
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward:
                m_tweenAlpha.PlayForward();
                // Stopping other coroutines first cancels the finish of an unfinished earlier
                // fade, so a late onHideFinished cannot disable a menu that is being shown again.
                StopAllCoroutines();
                StartCoroutine(onShowFinishedCoro());
                break;

            case MenuTransition.Backward:
                m_tweenAlpha.PlayForward();
                StopAllCoroutines();
                StartCoroutine(onShowFinishedCoro());
                break;

            case MenuTransition.None:
                m_tweenAlpha.alpha = 1f;
                onShowFinished();
                break;
        }
    }

    protected override void startHideTransition(MenuTransition _eMenuTransition)
    {
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward:
                m_tweenAlpha.PlayReverse();
                StopAllCoroutines();
                StartCoroutine(onHideFinishedCoro());
                break;

            case MenuTransition.Backward:
                m_tweenAlpha.PlayReverse();
                StopAllCoroutines();
                StartCoroutine(onHideFinishedCoro());
                break;

            case MenuTransition.None:
                m_tweenAlpha.alpha = 0f;
                onHideFinished();
                break;
        }
    }

    protected override void startToggleTransition(MenuTransition _eMenuTransition)
    {
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward:
                m_tweenAlpha.PlayForward();
                StopAllCoroutines();
                StartCoroutine(onShowFinishedCoro());
                break;

            case MenuTransition.Backward:
                m_tweenAlpha.PlayReverse();
                StopAllCoroutines();
                StartCoroutine(onToggleFinishedCoro());
                break;

            case MenuTransition.None:
                // Without animation a toggle counts as closing: alpha goes to zero and
                // onToggleFinished disables the menu.
                m_tweenAlpha.alpha = 0f;
                onToggleFinished();
                break;
        }
    }

    protected virtual IEnumerator onShowFinishedCoro()
    {
        // Finishes only once alpha reaches exactly 1, so the tween must end at full alpha.
        while (m_tweenAlpha.alpha < 1f)
            yield return null;

        onShowFinished();
    }

    protected virtual IEnumerator onHideFinishedCoro()
    {
        while (m_tweenAlpha.alpha > 0f)
            yield return null;

        onHideFinished();
    }

    protected virtual IEnumerator onToggleFinishedCoro()
    {
        while (m_tweenAlpha.alpha > 0f)
            yield return null;

        onToggleFinished();
    }

    /// <summary>
    /// Same back navigation as MenuAnimatedNGUI: the parent is reopened backward in the saved
    /// handler state, or the menu toggles itself closed.
    /// </summary>
    protected override void backToParentMenu()
    {
        if (m_parentMenu != null)
        {
            hideMenu(MenuTransition.Backward);
            m_parentMenu.showMenu(m_eParentState, MenuTransition.Backward);
        }
        else
            toggleMenu(m_eParentState, MenuTransition.Backward);
    }
}
