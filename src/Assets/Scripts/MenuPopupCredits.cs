/*
 * Credits popup whose return to the parent menu also restores the start menu's logo scaling and
 * particle effects.
 */
using UnityEngine;

public class MenuPopupCredits : MenuPopup
{
    public GameObject m_gobjScrollArea;
    public Transform m_transScrollView;
    public float m_fSpeed = 150f;
    public float m_fMaxHeight = 2000f;


    protected override void backToParentMenu()
    {
        base.backToParentMenu();
        MenuHandler.instance.m_menuStart.scaleLogo(true);
        MenuHandler.instance.m_menuStart.enableParticles(true);
    }
    
}
