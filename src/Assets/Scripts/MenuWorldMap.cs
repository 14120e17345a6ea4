/*
 * World-map menu whose buttons respond only while the menu is Active. Start hides the map and
 * shows the start menu after loading. Other buttons reset progress or open the flag popup.
 * Enabling the map rebuilds the area-upgrade selection.
 */
using UnityEngine;using System.Collections;
public class MenuWorldMap : MenuAnimatedNGUI
{
protected override void enable(){base.enable();MenuAreaUpgrade.instance.recreateUpgradeSelection();}
public void onSelectStart(){if(CurrentMenuState==MenuState.Active){hideMenu(MenuTransition.None);MenuHandler.instance.showMenuAfterLoad(MenuHandler.State.MenuStart,MenuTransition.Forward);}}
public void onSelectResetRun(){if(CurrentMenuState==MenuState.Active){GameHandler.instance.resetProgress();}}
public void onSelectFlag(){if(CurrentMenuState==MenuState.Active){MenuHandler.instance.m_menuPopupFlag.showPopup(MenuHandler.State.MenuPopupFlag,MenuTransition.Forward,this,string.Empty,null,null,true,null);}}
}
