using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The two lists are parallel: entry i of each refers to the same collider object.
/// </summary>
public class FindStaticMovedColliders : MonoBehaviour
{
	#region List
	// This list is filled with all objects that have collider and are not marked as static.
	private List<Transform> m_listStaticColliders = new List<Transform>();
	// This list holds the states of all active values when the collider list was created.
	private List<bool> m_listColliderActiveValues = new List<bool>();
	#endregion
}
