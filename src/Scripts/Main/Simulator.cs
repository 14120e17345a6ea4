/*
 * Simulates a series of runs offline to estimate distances and pearl income, then saves the
 * results under the key simData. Start prepares upgrade data and calls simulate. For each run,
 * simulate draws a distance shaped by a skill curve, converts it into pearls area by area, and
 * adds them to a money total carried across runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Simulator : MonoBehaviour {

    public int m_iRuns;
    public float m_fAreaWidth = 200f;
    public AnimationCurve m_acSkillLevel;
    public Vector3 m_v3TimePerRun;
    public Vector3 m_v3Distance;
    public List<Vector3> m_lPearlCountPerArea;
    public AreaUpgradeOffer m_AreaUpgradeOffer;
    public CollectableValues m_CollectableValues;

    private SimulatorData m_simData;
    private int m_iCurrRun;
    private float m_fMoney;
    private List<AreaUpgrade> m_lAreaUpgrade;

	void Start () {
        m_simData = new SimulatorData();
        fillAreaUpgrade();
        simulate();
	}

    private void simulate()
    {
        while(m_iCurrRun < m_iRuns)
        {
            // Each run also gets an upgrade record that carries only its id.
            m_simData.m_lRuns.Add(simulateRun());
            SimulatorUpgrade _simUpgrade = new SimulatorUpgrade();
            _simUpgrade.m_iID = m_iCurrRun;
            m_simData.m_lUpgrades.Add(_simUpgrade);
            m_iCurrRun++;
        }
        save();
    }

    private SimulatorRun simulateRun()
    {
        SimulatorRun _simRun = new SimulatorRun();
        _simRun.m_iID = m_iCurrRun;

        // calc skill level 0.5-1
        float _fSkillValue = m_acSkillLevel.Evaluate(m_iCurrRun);
        
        // calc distance min to max + avg skill impact distance
        float _fDistance = UnityEngine.Random.Range(m_v3Distance.x, m_v3Distance.z);
        _fDistance += m_v3Distance.y;

        float _fSkillImpact = UnityEngine.Random.Range(0, m_v3Distance.z);
        _fSkillImpact *= _fSkillValue;

        // Example: x 100, y 50, z 300, a base draw of 200, skill 0.5 and a skill draw of 100 give
        // 200 + 50 + 50 = 300.
        _fDistance += _fSkillImpact;

        _simRun.m_fDistance = Mathf.Round(_fDistance);
        // Areas are 1-based: 300 with a width of 200 gives area 2.
        _simRun.m_iArea = Mathf.FloorToInt(_fDistance / m_fAreaWidth) + 1;

        // Pearls are based on the rounded distance.
        _simRun.m_fPearls = Mathf.Round(fCalcPearlsForDistance(_simRun.m_fDistance, _fSkillValue));

        m_fMoney += _simRun.m_fPearls;

        // Money is cumulative over all runs so far.
        _simRun.m_fMoney = Mathf.Round(m_fMoney);

        return _simRun;
    }

    private float fCalcPearlsForDistance(float _fDistance, float _fSkillValue)
    {
        float _fPearlCountRet = 0;
        // Whole areas use their own pearl values, and a partly covered area scales its values by
        // the covered fraction; 300 / 200 = 1.5 gives area 0 in full and area 1 at half.
        float _fCountAreas = _fDistance / m_fAreaWidth;
        
        int _iAreaFull = Mathf.FloorToInt(_fCountAreas);
        
        for (int i = 0; i < _iAreaFull; i++)
        {
            Vector3 _v3Pearls = v3GetPearlValues(i);
            float _fRandomValue = fRandomPearlCount(_v3Pearls, _fSkillValue);
            _fPearlCountRet += _fRandomValue;
        }

        float _fAreaRest = _fCountAreas - _iAreaFull;
        
        if (_fAreaRest > 0)
        {
            Vector3 _v3Pearls = v3GetPearlValues(_iAreaFull);
            _v3Pearls *= _fAreaRest;
            float _fRandomValue = fRandomPearlCount(_v3Pearls, _fSkillValue);
            _fPearlCountRet += _fRandomValue;
        }
        return _fPearlCountRet;
    }

    private float fRandomPearlCount(Vector3 _v3Pearls, float _fSkillValue)
    {
        float _fPearlCount = UnityEngine.Random.Range(_v3Pearls.x, _v3Pearls.z);
        _fPearlCount += _v3Pearls.y;
        float _fSkillImpact = UnityEngine.Random.Range(0, _v3Pearls.z);
        _fSkillImpact *= _fSkillValue;
        _fPearlCount += _fSkillImpact;
        // The result is capped at y + z, so the skill bonus cannot push past it.
        if (_fPearlCount > _v3Pearls.y + _v3Pearls.z)
        {
            _fPearlCount = _v3Pearls.y + _v3Pearls.z;
        }
        return _fPearlCount;
    }

    private Vector3 v3GetPearlValues(int _iArea)
    {
        // Areas past the end of the list reuse the last entry.
        if (_iArea >= m_lPearlCountPerArea.Count)
        {
            return m_lPearlCountPerArea[m_lPearlCountPerArea.Count - 1];
        }
        return m_lPearlCountPerArea[_iArea];
    }

    #region AreaUpgrade

    private void fillAreaUpgrade()
    {
        // Builds one AreaUpgrade per offered upgrade at level 0, copying its pearl and premium
        // prices, its upgrade times and the offer's multiplier.
        for (int i = 0; i < m_AreaUpgradeOffer.m_arAreaUpgrades.Length; i++ )
        {
            AreaUpgrade _au = new AreaUpgrade();
            _au.m_iUpgradeID = i;
            _au.m_iLevel = 0;
            int _iUpgradeIndex = i < m_AreaUpgradeOffer.m_arAreaUpgrades.Length ? i : m_AreaUpgradeOffer.m_arAreaUpgrades.Length - 1;
            _au.m_arIPricePearls = m_AreaUpgradeOffer.m_arAreaUpgrades[_iUpgradeIndex].m_arIPricePearls;
            _au.m_arIPricePremium = m_AreaUpgradeOffer.m_arAreaUpgrades[_iUpgradeIndex].m_arIPricePremium;
            _au.m_arIUpgradeTime = m_AreaUpgradeOffer.m_arAreaUpgrades[_iUpgradeIndex].m_arIUpgradeTime;
            _au.fMultiplier = m_AreaUpgradeOffer.m_fMultiplier;
        }
    }


    #endregion AreaUpgrade

    #region Save

    private void save()
    {
        // Stores all run and upgrade records through SaveLoad.
        SaveLoad.Save<SimulatorData>(m_simData, "simData");
    }

    #endregion Save
}
