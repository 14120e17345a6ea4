/*
 * Holds per-level XP thresholds and a level cap, unlimited by default.
 */
using UnityEngine;
using System.Collections.Generic;

public class XPSettings : MiBehaviour
{
    public List<int> m_lExperienceToNextLevel;
    public int m_iLevelCap = int.MaxValue;
}
