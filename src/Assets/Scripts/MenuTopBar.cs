/*
 * Top-bar overlay that shows energy, highscore and pearl counts read from GameState, and routes
 * its buttons to whichever menu is current. Each button handler acts only while the overlay is
 * Active and MenuHandler is not in Transition. It then looks up the MenuBase for the current state
 * and either delegates to it or opens another menu or popup from it.
 */
using UnityEngine;using System.Collections;
public class MenuTopBar : MenuOverlayTweenAlpha
{
public GameObject m_goButtonBack;
public UILabel m_UILabelEnergy;
public UILabel m_UILabelHighscore;
public UILabel m_UILabelCoins;
/// <summary>
/// When the overlay starts active, the alpha tween jumps straight to its end instead of fading in.
/// The energy label is set only here, while highscore and coins have refresh methods that can be
/// called again later.
/// </summary>
protected override void Start(){base.Start();if(m_bActiveOnStart){m_tweenAlpha.tweenFactor=1;}
m_UILabelEnergy.text=GameState.Instance.m_iEnergy.ToString();
refreshHighscore();refreshCoins();}
public void refreshHighscore(){m_UILabelHighscore.text=GameState.Instance.m_iHighscore.ToString();}
/// <summary>
/// The coins label shows the pearl count.
/// </summary>
public void refreshCoins(){m_UILabelCoins.text=GameState.Instance.m_iPearls.ToString();}
public void showBackButton(bool _bShow=true){m_goButtonBack.SetActive(_bShow);}
/// <summary>
/// From the start menu, Back does not delegate to the menu. It hides the menu with a backward
/// transition and loads the "main_scene" scene.
/// </summary>
public void onSelectBack(){if(CurrentOverlayState==OverlayState.Active&&MenuHandler.CurrentState!=MenuHandler.State.Transition){MenuBase menuBase=MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);if(menuBase!=null){if(MenuHandler.CurrentState==MenuHandler.State.MenuStart){menuBase.hideMenu(MenuBase.MenuTransition.Backward);LoadingHandler.instance.load("main_scene",null);}else{menuBase.onSelectBack();}}}}
public void onSelectMessages(){if(CurrentOverlayState==OverlayState.Active&&MenuHandler.CurrentState!=MenuHandler.State.Transition){MenuBase menuBase=MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);if(menuBase!=null){MenuHandler.instance.m_menuPopupFBMessages.showPopup(MenuHandler.State.MenuPopupFBMessages,MenuBase.MenuTransition.Forward,menuBase,string.Empty,null,null,true,null);}}}
public void onSelectEnergy(){if(CurrentOverlayState==OverlayState.Active&&MenuHandler.CurrentState!=MenuHandler.State.Transition){MenuBase menuBase=MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);if(menuBase!=null){}}}
/// <summary>
/// Pressing Shop while the shop is already open behaves like Back. Otherwise the current menu
/// switches to the shop and passes itself as both the source and the return menu.
/// </summary>
public void onSelectShop(){if(CurrentOverlayState==OverlayState.Active&&MenuHandler.CurrentState!=MenuHandler.State.Transition){if(MenuHandler.CurrentState!=MenuHandler.State.MenuShop){MenuBase menuBase=MenuHandler.instance.getMenuBaseByState(MenuHandler.CurrentState);if(menuBase!=null){menuBase.switchMenu(MenuHandler.State.MenuShop,menuBase,menuBase,MenuBase.MenuTransition.Forward);}}else{onSelectBack();}}}
}
