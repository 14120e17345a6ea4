/*
 * Shared overlay that several callers can request at once: each showOverlay pushes a back action
 * and an allow-back flag, and each hideOverlay pops the last pair. The object shows on the first
 * request and hides when the count returns to zero; onSelectNo runs only the top entry's action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuOverlay : MiBehaviour
{
    public bool m_bActiveOnStart = false;

    private OverlayState m_eCurrentOverlayState;
    public OverlayState CurrentOverlayState
    { 
        get { return m_eCurrentOverlayState; }
        set { m_eCurrentOverlayState = value; }
    }

    public enum OverlayState
    {
        Active,
        Inactive
    }

    protected GameObject m_goThis; 
    /// <summary>
    /// Kept equal to the entry count of both lists, so index m_iOverlayCounter - 1 is the top
    /// entry.
    /// </summary>
    protected int m_iOverlayCounter;      
    private List<Action> m_lActions;
    private List<bool> m_lAllowBack;

    protected override void Awake()
    {
        base.Awake();

        m_goThis = gameObject;
        m_lActions = new List<Action>();
        m_lAllowBack = new List<bool>();
    }

    protected virtual void Start()
    {
        if (m_bActiveOnStart)
        {
            CurrentOverlayState = OverlayState.Active;
            m_iOverlayCounter = 1;
            // An overlay active from the start gets one placeholder entry with no action and back
            // disabled, so the first hideOverlay brings the count to zero.
            m_lActions.Add(null);
            m_lAllowBack.Add(false);
        }
        else
        {
            CurrentOverlayState = OverlayState.Inactive;
            m_iOverlayCounter = 0;
        }

        m_goThis.SetActive(m_bActiveOnStart);        
    }

    protected virtual void enable()
    {
        m_goThis.SetActive(true);
    }

    protected virtual void disable()
    {
        m_goThis.SetActive(false);
    }

    public void changeLastParameters(Action _actionOnSelectBack, bool _bAllowBack)
    {
        // Replaces the top entry; needs at least one entry on the stack.
        m_lActions[m_lActions.Count - 1] = _actionOnSelectBack;
        m_lAllowBack[m_lAllowBack.Count - 1] = _bAllowBack;
    }

    public void showOverlay(Action _callOnClick, bool _bAllowOnSelectNo)
    {
        ++m_iOverlayCounter;

        m_lAllowBack.Add(_bAllowOnSelectNo);
        m_lActions.Add(_callOnClick);       
          
        // A repeated request only stacks; the transition starts again only if the overlay is not
        // yet Active, e.g. while still fading in or out.
        if (CurrentOverlayState != OverlayState.Active)
        {
            enable();
            startShowTransition();            
        }        
    }

    public void hideOverlay()
    {
        --m_iOverlayCounter;

        m_lActions.RemoveAt(m_lActions.Count -1);
        m_lAllowBack.RemoveAt(m_lAllowBack.Count - 1);

        // State becomes Inactive at once, before the hide transition ends, so onSelectNo stops
        // responding immediately.
        if (m_iOverlayCounter == 0)
        {
            m_lActions.Clear();
            m_lAllowBack.Clear();
            CurrentOverlayState = OverlayState.Inactive;
            startHideTransition();
        }
    }

    protected virtual void startShowTransition() { onShowFinished(); }
    protected virtual void startHideTransition() { onHideFinished(); }

    protected virtual void onShowFinished()
    {
        CurrentOverlayState = OverlayState.Active;
    }

    protected virtual void onHideFinished()
    {
        disable();
    }

    public void onSelectNo()
    {   
        // Blocked while MenuHandler is in a transition. With two overlays stacked, index 1 is
        // checked.
        if (CurrentOverlayState == OverlayState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {
            if (m_lAllowBack[m_iOverlayCounter - 1] && m_lActions[m_iOverlayCounter - 1] != null)
                m_lActions[m_iOverlayCounter - 1]();
        }
    }
}
