/*
 * Message popup that shows Yes and No buttons when either a yes or a no action is set, and only an
 * Ok button otherwise. An optional close action runs once after the popup's next toggle finishes,
 * and is then cleared.
 */
using UnityEngine;
using System;

public class MenuPopupMessage : MenuPopup 
{
    #region inspector vars
    [SerializeField]
    public GameObject m_goButtonNo;

    [SerializeField]
    public GameObject m_goButtonYes;

    [SerializeField]
    public GameObject m_goButtonOk;

    #endregion

    #region privateVars
    private Action m_actionOnCloseMessage;
    #endregion

    #region properties

    /// <summary>
    /// Write-only: set it before showing the popup. It is consumed by the next onToggleFinished.
    /// </summary>
    public Action actionOnCloseMessage { set { m_actionOnCloseMessage = value; } }

    #endregion

    #region MonoBehaviour

    protected override void enable()
    {
        base.enable();

        if (m_actionOnNo != null || m_actionOnYes != null)
        {
            m_goButtonNo.SetActive(true);
            m_goButtonYes.SetActive(true);
            m_goButtonOk.SetActive(false);
        }
        else
        {
            m_goButtonNo.SetActive(false);
            m_goButtonYes.SetActive(false);
            m_goButtonOk.SetActive(true);
        }
    }

    protected override void onToggleFinished()
    {
        base.onToggleFinished();

        if (m_actionOnCloseMessage != null)
        {
            m_actionOnCloseMessage();
            // Cleared after running, so later toggles do not call it again.
            m_actionOnCloseMessage = null;
        }
    }

    #endregion

}
