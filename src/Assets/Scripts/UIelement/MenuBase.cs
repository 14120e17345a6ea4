/*
 * Base menu that tracks its own state and drives the global MenuHandler.CurrentState through show,
 * hide and toggle calls. Each call puts the handler into State.Transition, starts a transition
 * that subclasses may animate, and the matching finish method later marks the menu active or
 * inactive and moves the handler to the stored next state. A menu opened from another remembers
 * that parent and the handler state at that moment, so back navigation can return there. The
 * default transitions finish synchronously.
 */
using UnityEngine;

public class MenuBase : MiBehaviour
{
    public bool m_bActiveOnStart = false;

    protected GameObject m_goThis;

    [HideInInspector]
    public MenuBase m_parentMenu;
    protected MenuHandler.State m_eParentState;
    protected MenuHandler.State m_eNextState;

    private MenuState m_eCurrentMenuState; 
    public MenuState CurrentMenuState
    {
        get { return m_eCurrentMenuState; }
        // The hook for the new state runs before the field is assigned, so inside onSetActive and
        // its siblings the getter still returns the previous state.
        set
        {
            switch (value)
            {
                case MenuState.Active:
                    onSetActive();
                    break;

                case MenuState.Inactive:
                    onSetInactive();
                    break;

                case MenuState.Overlayed:
                    onSetOverlayed();
                    break;
            }

            m_eCurrentMenuState = value;
        }
    }

    public enum MenuState
    {
        Active,
        Inactive,
        Overlayed
    }

    public enum MenuTransition
    {
        None,
        Forward,
        Backward
    }   

    protected override void Awake()
    {
        base.Awake();

        m_goThis = gameObject;
    }

    protected virtual void Start()
    {
        if (m_bActiveOnStart)
        {
            CurrentMenuState = MenuState.Active;
            enable();           
        }
        else
        {
            CurrentMenuState = MenuState.Inactive;
            disable();          
        }
    }

    protected virtual void enable()
    {
        m_goThis.SetActive(true);
    }

    protected virtual void disable()
    {
        m_goThis.SetActive(false);
    }

    //---TRANSITION VIRTUAL FUNCTIONS---
    protected virtual void onSetActive() {}
    protected virtual void onSetInactive() {}
    protected virtual void onSetOverlayed() {}

    public void showMenu(MenuHandler.State _eNextState, MenuTransition _eMenuTransition = MenuTransition.None, MenuBase _parentMenu = null)
    {
        m_eNextState = _eNextState;
        enable();        

        // Parent data is only overwritten when a parent is passed, so a later show without one
        // keeps the earlier parent.
        if (_parentMenu != null)
        {
            // Captured before the handler switches to Transition; e.g. shown from state A, back
            // navigation later returns to A.
            m_eParentState = MenuHandler.CurrentState;
            m_parentMenu = _parentMenu;           
        }

        MenuHandler.CurrentState = MenuHandler.State.Transition;
        startShowTransition(_eMenuTransition);
    }

    public void hideMenu(MenuTransition _eMenuTransition = MenuTransition.None)
    {
        // Marked inactive at once so onSelectBack ignores it while hiding;
        // MenuHandler.CurrentState is left to the menu being shown.
        CurrentMenuState = MenuState.Inactive;
        startHideTransition(_eMenuTransition);
    }

    public void toggleMenu(MenuHandler.State _eNextState, MenuTransition _eMenuTransition = MenuTransition.None)
    {
        // An active menu is closing, anything else is opening; the transition direction then
        // decides which finish method runs.
        if (CurrentMenuState == MenuState.Active)
        {
            CurrentMenuState = MenuState.Inactive;
        }
        else
        {
            enable();
        }

        m_eNextState = _eNextState;

        MenuHandler.CurrentState = MenuHandler.State.Transition;
        startToggleTransition(_eMenuTransition);        
    }	

    public void switchMenu(MenuHandler.State _eNextState, MenuBase _currentMenu, MenuBase _parentMenu = null, MenuBase.MenuTransition _eMenuTransition = MenuBase.MenuTransition.None)
    {
        // The next menu is shown before the current one hides; if no menu is registered for the
        // state, only the hide happens and the handler state stays unchanged.
        MenuBase nextMenu = MenuHandler.instance.getMenuBaseByState(_eNextState);
        if (nextMenu != null)
            nextMenu.showMenu(_eNextState, _eMenuTransition, _parentMenu);

        _currentMenu.hideMenu(_eMenuTransition);
    }

    //---TRANSITION VIRTUAL TIME STARTER FUNCTIONS
    protected virtual void startShowTransition(MenuTransition _eMenuTransition) { onShowFinished(); }
    protected virtual void startHideTransition(MenuTransition _eMenuTransition) { onHideFinished(); }
    protected virtual void startToggleTransition(MenuTransition _eMenuTransition)
    {
        if (_eMenuTransition != MenuTransition.Backward)
        {
            onShowFinished();
        }
        else
            onToggleFinished();        
    }

    protected virtual void onShowFinished()
    {
        CurrentMenuState = MenuState.Active;
        MenuHandler.CurrentState = m_eNextState;        
    }

    protected virtual void onHideFinished()
    {
        disable();        
    }

    protected virtual void onToggleFinished()
    {
        CurrentMenuState = MenuState.Inactive;
        MenuHandler.CurrentState = m_eNextState;

        disable();
    }

    //---BUTTON CALLER FUNCTIONS---
    public void onSelectBack()
    {
        // Ignored unless the menu is Active, e.g. while a popup overlays it.
        if (CurrentMenuState == MenuState.Active)
            backToParentMenu(); 
    }

    protected virtual void backToParentMenu()
    {
        if (m_parentMenu != null)
        {
            hideMenu();
            m_parentMenu.showMenu(m_eParentState);
        }
        else
            toggleMenu(m_eParentState);          
    }
}
