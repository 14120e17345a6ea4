/*
 * Info popup for an item-bar booster slot, showing the slot item's name, description and
 * thumbnail. The slot's state decides which labels and buttons appear. A coroutine updates the
 * remaining time every frame while the booster runs, and shows the finished text once it is done.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuPopupItemBar : MenuPopup 
{
    public UILabel m_uiLabelItemName;
    public UILabel m_uiLabelItemDescription;
    public UISprite m_uiSpriteItem;
    public UISprite m_uiSpriteActive;
    public UILabel m_uiLabelTime;
    public UILabel m_uiLabelQuestion;

    public ItemBarSlot m_itemBarSlot;

    public GameObject m_gobjYes;
    public GameObject m_gobjNo;
    public GameObject m_gobjOk;

    public void showPopupSendBarrel(MenuHandler.State _eNextState, MenuTransition _eMenuTransition, MenuBase _parentMenu, ItemBarSlot _itemBarSlot, string _strMessage = "", Action _actionOnNo = null, Action _actionOnYes = null)
    {
        m_itemBarSlot = _itemBarSlot;
        // The parent is marked overlayed, and a tap on the overlay acts as back.
        _parentMenu.CurrentMenuState = MenuState.Overlayed;
        m_actionOnNo = _actionOnNo;
        m_actionOnYes = _actionOnYes;
        showMenu(_eNextState, _eMenuTransition, _parentMenu);
        MenuHandler.instance.m_menuOverlayPopup.showOverlay(onSelectBack, true);
        MenuHandler.instance.m_menuOverlayPopup.setDepth(m_iDepth + 1);
        MenuHandler.instance.m_uiSounds.popupMovement(true);
        updateVisuals();
        if (m_uiLabelMessage != null)
        {
            m_uiLabelMessage.text = _strMessage;
        }
    }

    void updateVisuals()
    {
        ShopItem shopItem = m_itemBarSlot.shopItem;

        m_uiLabelItemName.text = Localization.instance.Get(shopItem.m_strName);
        m_uiLabelItemDescription.text = Localization.instance.Get(shopItem.m_strDescription);
        m_uiSpriteItem.spriteName = shopItem.m_strThumbnail;
        m_uiSpriteItem.color = shopItem.m_colorThumbnailStandard;
        m_uiSpriteActive.gameObject.SetActive(true);
        m_uiLabelTime.gameObject.SetActive(true);
        m_uiLabelQuestion.gameObject.SetActive(true);
        // Every element is made visible again first because the popup is reused, and a previous
        // state may have hidden some. Each state then hides what does not apply; any other state
        // keeps all of them.
        m_gobjYes.SetActive(true);
        m_gobjNo.SetActive(true);
        m_gobjOk.SetActive(true);

        if (m_itemBarSlot.eCurrentState == ItemBarSlot.State.available)
        {
            m_uiSpriteActive.gameObject.SetActive(false);
            m_uiLabelTime.gameObject.SetActive(false);
            m_uiLabelQuestion.text = Localization.instance.Get("label_booster_question_activate");
            m_gobjOk.SetActive(false);
        }
        else if (m_itemBarSlot.eCurrentState == ItemBarSlot.State.running)
        {
            m_uiLabelQuestion.gameObject.SetActive(false);
            m_gobjYes.SetActive(false);
            m_gobjNo.SetActive(false);
        }
        else if (m_itemBarSlot.eCurrentState == ItemBarSlot.State.blocked)
        {
            m_uiLabelQuestion.text = Localization.instance.Get("label_booster_item_running");
            m_uiSpriteActive.gameObject.SetActive(false);
            m_uiLabelTime.gameObject.SetActive(false);
            m_gobjNo.SetActive(false);
            m_gobjYes.SetActive(false);
        }

        // A new coroutine starts on each show; in the states it handles, it stops itself on its
        // first pass.
        StartCoroutine(updateSlot());
    }
    
    private IEnumerator updateSlot()
    {
        bool bUpdate = true;
        while (bUpdate)
        {
            // While the slot reference is null, the loop keeps yielding without updating anything.
            if (m_itemBarSlot)
            {
                if (m_itemBarSlot.eCurrentState == ItemBarSlot.State.running)
                {
                    // Shows minutes and seconds of the remaining time, so 4 minutes 7 seconds
                    // reads 04:07.
                    m_uiLabelTime.text = m_itemBarSlot.tsTimeRemaining.Minutes.ToString("00") + ":" + m_itemBarSlot.tsTimeRemaining.Seconds.ToString("00");
                }
                else if (m_itemBarSlot.eCurrentState == ItemBarSlot.State.done)
                {
                    // Once the booster is done, the timer gives way to the finished text and the
                    // loop stops.
                    m_uiLabelTime.gameObject.SetActive(false);
                    m_uiLabelQuestion.gameObject.SetActive(true);
                    m_uiLabelQuestion.text = Localization.instance.Get("label_booster_item_finished");
                    m_uiSpriteActive.gameObject.SetActive(false);
                    bUpdate = false;
                }
                else
                {
                    // Any other state ends the loop after its first pass.
                    bUpdate = false;
                }
            }
            yield return null;
        }
    }
}
