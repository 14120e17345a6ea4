/*
 * Holds the serializable prices and upgrade time for one area upgrade, read at the current level;
 * levels inside an array read it directly, and levels past its end are derived from it.
 */
using UnityEngine;
[System.Serializable]
public class AreaUpgrade
{
	public enum LevelArea { Forest = 0, ForestTemple = 1 };
	[HideInInspector] public int m_iUpgradeID;
	[HideInInspector]public string m_strName;
	[HideInInspector] public int m_iLevel;
	public int[] m_arIPricePearls;
	public int[] m_arIPricePremium;
	public int[] m_arIUpgradeTime;

	private float m_fMultiplier = -1;

	public float fMultiplier
	{
		get
		{
			return m_fMultiplier;
		}
		set
		{
			m_fMultiplier = value;
		}
	}

	public int iGetPricePearls()
	{
		// Worked example for levels past the table: a base of 100, a multiplier of 2 and level 3
		// give 100 * 8 * 3 = 2400; m_fMultiplier stays -1 unless it is assigned.
		if (m_iLevel < m_arIPricePearls.Length)
		{
			return m_arIPricePearls[m_iLevel];
		}
		// returns first elem * multiplier^level * level
		else if (m_arIPricePearls.Length > 0)
			return Mathf.RoundToInt(m_arIPricePearls[0] * Mathf.Pow(m_fMultiplier, m_iLevel) * m_iLevel);
		// An empty array yields 0.
		return 0;
	}

	public int iGetPricePremium()
	{
		if (m_iLevel < m_arIPricePremium.Length)
		{
			return m_arIPricePremium[m_iLevel];
		}
		// returns first elem * multiplier^level * level
		else if (m_arIPricePremium.Length > 0)
			return Mathf.RoundToInt(m_arIPricePremium[0] * Mathf.Pow(m_fMultiplier, m_iLevel) * m_iLevel);
		return 0;
	}

	public int iGetUpgradeTime()
	{
		// Unlike the prices, the upgrade time for levels past the table holds at the last entry.
		if (m_iLevel < m_arIUpgradeTime.Length)
		{
			return m_arIUpgradeTime[m_iLevel];
		}
		// returns last elem
		else if (m_arIUpgradeTime.Length > 0)
			return m_arIUpgradeTime[m_arIUpgradeTime.Length - 1];
		return 0;
	}
}
