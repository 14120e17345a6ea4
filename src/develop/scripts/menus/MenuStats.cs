using UnityEngine;

/*
 * uicontrol menu elements self describing by name.
 * 
 * update function order:
 * no specific needed find the order at menuBase::update();
*/


public class MenuStats : MenuAnimatedNGUI
{
}
