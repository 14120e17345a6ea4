/*
 * Holds an array of integer values for collectables and has no behaviour.
 */
using UnityEngine;


public class CollectableValues : MonoBehaviour
{
	// ------------------------------
	public int[]	m_arIValue;
	// ------------------------------
}
