/*
 * Serializable containers for simulator results: SimulatorData holds lists of runs, each with ID,
 * area, distance, pearls and money, and of upgrades identified by ID. Every constructor starts
 * from empty lists or zero values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class SimulatorData : ISerializable
{
    public List<SimulatorRun> m_lRuns;
    public List<SimulatorUpgrade> m_lUpgrades;

    /// <summary>
    /// The lists are created here so a new instance accepts Add calls without null checks.
    /// </summary>
    public SimulatorData()
    {
        m_lRuns = new List<SimulatorRun>();
        m_lUpgrades = new List<SimulatorUpgrade>();
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }
}

[System.Serializable]
public class SimulatorRun : ISerializable
{
    public int m_iID;
    public int m_iArea;
    public float m_fDistance;
    public float m_fPearls;
    public float m_fMoney;

    public SimulatorRun()
    {
        m_iID = 0;
        m_iArea = 0;
        m_fDistance = 0f;
        m_fPearls = 0f;
        m_fMoney = 0f;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }
}

[System.Serializable]
public class SimulatorUpgrade : ISerializable
{
    public int m_iID;

    public SimulatorUpgrade()
    {
        m_iID = 0;
    }

    public void GetObjectData(SerializationInfo _info, StreamingContext _context)
    {
    }
}
