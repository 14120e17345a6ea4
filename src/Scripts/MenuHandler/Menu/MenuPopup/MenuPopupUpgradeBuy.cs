/*
 * Fills in the upgrade popup's level name, next level number, upgrade time and both prices each
 * time it is enabled, from the upgrade object given to showPopupUpgrade.
 */
using UnityEngine;

public class MenuPopupUpgradeBuy : MenuPopupUpgrade
{
    #region inspector vars
    [SerializeField]
    public UILabel m_uiLabelLevelName;

    [SerializeField]
    public UILabel m_uiLabelCountUpgrade;

    [SerializeField]
    public UILabel m_uiLabelCountUpgradeTime;

    [SerializeField]
    public UILabel m_uiLabelPearls;

    [SerializeField]
    public UILabel m_uiLabelPremium;

    [SerializeField]
    public ProgressBar m_pbFeatureSegment;
    #endregion

    #region MonoBehaviour
    protected override void enable()
    {
        base.enable();
        refreshPopup();
    }
    #endregion

    #region public

    public void refreshPopup()
    {
        // Enabled before any upgrade was stored, the labels are left as they were.
        if (m_shopUpgradeObject == null)
        {
            return;
        }

        m_uiLabelLevelName.text = m_shopUpgradeObject.m_areaUpgrade.m_strName;
        // Shows the level the upgrade leads to: current level 2 displays "3".
        m_uiLabelCountUpgrade.text = (m_shopUpgradeObject.m_areaUpgrade.m_iLevel + 1).ToString();
        m_uiLabelCountUpgradeTime.text = m_shopUpgradeObject.m_areaUpgrade.iGetUpgradeTime().ToString();
        m_uiLabelPearls.text = m_shopUpgradeObject.m_areaUpgrade.iGetPricePearls().ToString();
        m_uiLabelPremium.text = m_shopUpgradeObject.m_areaUpgrade.iGetPricePremium().ToString();
    }

    #endregion private
}
