/*
 * Energy refill popup: each frame it shows the countdown to the next energy point, the premium
 * balance and one icon per energy point held. onSelectPremium spends premium to refill the bar
 * fully, or opens the premium shop when the balance is short.
 */
using UnityEngine;

public class MenuPopupEnergy : MenuPopupUpgrade {


    public UILabel m_uiLabelTimeValue;
    private EnergieBar m_EnergieBar;
    public GameObject[] m_arEnergieObject;
    public UILabel m_uiLabelPremium;
    public UILabel m_uiLabelQuestion;

    public int m_iPremiumPriceToRefill = 3;
    /// <summary>
    /// Starts at int.MaxValue so the first Update always lays out the energy icons.
    /// </summary>
    private int m_iTempCount = int.MaxValue;

    protected override void Start()
    {
        base.Start();

        m_EnergieBar = MiSingleton<EnergieBar>.instance;

        // The price is formatted into the question only once, at start.
        m_uiLabelQuestion.text = string.Format(Localization.instance.Get("label_energy_question_00"), m_iPremiumPriceToRefill);
    }

    void Update()
    {
        // Only the minutes and seconds of the time span are shown.
        m_uiLabelTimeValue.text = m_EnergieBar.tsTimeToNextEnergy.Minutes.ToString("00") + ":" + m_EnergieBar.tsTimeToNextEnergy.Seconds.ToString("00");
        if (GameState.Instance.m_iEnergy != m_iTempCount)
        {
            m_iTempCount = GameState.Instance.m_iEnergy;
            for (int a = 0; a < m_arEnergieObject.Length; a++)
            {

                // Icon a is shown while energy exceeds a; with 3 energy and 5 icons, icons 0 to 2
                // are shown.
                if (GameState.Instance.m_iEnergy > a)
                {

                    m_arEnergieObject[a].SetActive(true);

                }
                else
                {

                    m_arEnergieObject[a].SetActive(false);
                }
            }
        }

        refreshPremium();
    }


    public void refreshPremium()
    {
        m_uiLabelPremium.text = GameState.Instance.m_iPremium.ToString();
    }

    public override void onSelectPremium()
    {
        if (CurrentMenuState == MenuState.Active && MenuHandler.CurrentState != MenuHandler.State.Transition)
        {

            if (GameState.Instance.m_iPremium >= m_iPremiumPriceToRefill)
            {
                GameState.Instance.m_iPremium = GameState.Instance.m_iPremium - m_iPremiumPriceToRefill;
                MenuHandler.instance.m_menuMain.refreshPremium();

                m_EnergieBar.completeRefill(true);
                
                MiSingleton<ParseCommunicator>.instance.shopRefillEnergy();
                
                MenuHandler.instance.m_uiSounds.purchaseEnergy();
                // Balance and refill are saved before the popup closes.
                GameState.save(false);
                onSelectBack();

            }
            else
            {
                if (MenuHandler.CurrentState != MenuHandler.State.MenuPopupShopPremium)
                {
                    MenuHandler.instance.m_menuPopupShopPremium.showPopup(MenuHandler.State.MenuPopupShopPremium, MenuBase.MenuTransition.Forward, this);
                }
            }
        }
    }
    

}
