/*
 * Serializable record of one daily barrel: its item, when it was last used in UTC, and a state
 * that is not written to XML and is derived from that time.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

[System.Serializable]
public class DailyActiveBarrel
{
    public enum State
    {
        ready = 0,
        active,
        inactive
    }

    public ShopItem.ItemID m_eItemID;
    public System.DateTime m_dtLastUsed;

    [XmlIgnore]
    public State m_eState;

    public DailyActiveBarrel()
    {
        m_eItemID = ShopItem.ItemID.COUNT;
        m_dtLastUsed = GameState.s_dtRefTime;
        m_eState = State.ready;
    }

    /// <summary>
    /// Ready only when strictly more than the reuse window has passed: with a 24h window, used 25h
    /// ago gives ready, while 24h or less gives inactive, which also replaces active.
    /// </summary>
    public void updateState(System.TimeSpan _tsAllowReUse)
    {
        if(System.DateTime.UtcNow.Subtract(m_dtLastUsed) > _tsAllowReUse)
        {
            m_eState = State.ready;
        }
        else
        {
            m_eState = State.inactive;
        }
    }

    public bool activateDailyBarrel()
    {
        if(m_eState == State.ready)
        {
            m_eState = State.active;
            m_dtLastUsed = System.DateTime.UtcNow;
            return true;
        }
        return false;
    }

    public void reset()
    {
        m_dtLastUsed = GameState.s_dtRefTime;
        m_eState = State.ready;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }
}
