using UnityEngine;

/// <summary>
/// Inspector data only: the upgrade list and a multiplier.
/// </summary>
public class AreaUpgradeOffer : MonoBehaviour {

	public AreaUpgrade[] m_arAreaUpgrades; // Template: take the values of index 0, other indices will be calculated
	public float m_fMultiplier = 2;
}
