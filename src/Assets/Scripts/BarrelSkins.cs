/*
 * Holds an array of barrel skin prefabs and has no logic of its own.
 */
using UnityEngine;


public class BarrelSkins : MonoBehaviour
{
	// ------------------------------
	public GameObject[] m_arGoBarrelSkins;
}
