/*
 * Runs MenuBase's show, hide and toggle transitions as legacy Animation clips through NGUI's
 * ActiveAnimation. Going Backward plays the opposite clip in reverse, so returning to a menu
 * undoes how it was left. When a clip ends, ActiveAnimation calls the named finish method on this
 * GameObject, which hands control back to MenuBase to update menu and handler state;
 * MenuTransition.None skips the animation and finishes at once.
 */
using UnityEngine;

[RequireComponent(typeof (Animation))]
public class MenuAnimatedNGUI : MenuBase 
{
    /// <summary>
    /// These strings must match the names of MenuBase's finish methods, because ActiveAnimation
    /// invokes them by name on eventReceiver.
    /// </summary>
    private const string c_strShow = "onShowFinished";
    private const string c_strHide = "onHideFinished";
    private const string c_strToggle = "onToggleFinished";

    public Animation m_animTransition;

    public AnimationClip m_animClipShow;
    public AnimationClip m_animClipHide;
    public AnimationClip m_animClipToggle;

    private ActiveAnimation m_aAnimShow;
    private ActiveAnimation m_aAnimHide;
    private ActiveAnimation m_aAnimToggle;

    protected override void startShowTransition(MenuTransition _eMenuTransition)
    {
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward: 
                m_aAnimShow = ActiveAnimation.Play(m_animTransition, m_animClipShow.name, AnimationOrTween.Direction.Forward);
                break;

            case MenuTransition.Backward:
                m_aAnimShow = ActiveAnimation.Play(m_animTransition, m_animClipHide.name, AnimationOrTween.Direction.Reverse);
                break;

            // Jumps the show clip to its last frame and finishes synchronously; the return skips
            // the callback wiring below, since no ActiveAnimation was started.
            case MenuTransition.None:
                m_animTransition[m_animClipShow.name].time = m_animTransition[m_animClipShow.name].length;
                m_animTransition.Play(PlayMode.StopAll);

                //---callback---
                onShowFinished();
                return;
        }
  
        // Reached only for Forward and Backward, which assigned m_aAnimShow just above.
        m_aAnimShow.eventReceiver = m_goThis;
        m_aAnimShow.callWhenFinished = c_strShow;           
    }

	protected override void startHideTransition(MenuBase.MenuTransition _eMenuTransition)
	{
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward:
                m_aAnimHide = ActiveAnimation.Play(m_animTransition, m_animClipHide.name, AnimationOrTween.Direction.Forward);
                break;

            case MenuTransition.Backward:
                m_aAnimHide = ActiveAnimation.Play(m_animTransition, m_animClipShow.name, AnimationOrTween.Direction.Reverse);
                break;

            case MenuTransition.None:
                m_animTransition[m_animClipHide.name].time = m_animTransition[m_animClipHide.name].length;
                m_animTransition.Play(m_animClipHide.name, PlayMode.StopAll);

                //---callback---
                onHideFinished();
                return;
        }

        m_aAnimHide.eventReceiver = m_goThis;
        m_aAnimHide.callWhenFinished = c_strHide;        
	}

	/// <summary>
	/// Callbacks are wired per case here because None leaves with break instead of returning.
	/// Forward ends in onShowFinished, opening the menu, while Backward ends in onToggleFinished,
	/// which closes and disables it.
	/// </summary>
	protected override void startToggleTransition(MenuBase.MenuTransition _eMenuTransition)
	{
        switch (_eMenuTransition)
        {
            case MenuTransition.Forward:
                m_aAnimToggle = ActiveAnimation.Play(m_animTransition, m_animClipToggle.name, AnimationOrTween.Direction.Forward);
                m_aAnimToggle.eventReceiver = m_goThis;
                m_aAnimToggle.callWhenFinished = c_strShow;
                break;

            case MenuTransition.Backward:
                m_aAnimToggle = ActiveAnimation.Play(m_animTransition, m_animClipToggle.name, AnimationOrTween.Direction.Reverse);
                m_aAnimToggle.eventReceiver = m_goThis;
                m_aAnimToggle.callWhenFinished = c_strToggle;
                break;

            case MenuTransition.None:
                m_animTransition[m_animClipToggle.name].time = m_animTransition[m_animClipToggle.name].length;
                m_animTransition.Play(PlayMode.StopAll);

                //---callback---
                onToggleFinished();
                break;
        }		
	}    

    /// <summary>
    /// With a parent, hides itself backward and reopens the parent backward in the handler state
    /// saved when this menu was shown; without one, toggles itself closed toward that state.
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
