/*
 * Keeps a list of the Enemy components whose colliders are inside this trigger, and combat tries
 * to kill each of them, dropping those it kills.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyDetection : MonoBehaviour
{
	private List<Enemy> m_listEnemys = new List<Enemy>();

	void OnTriggerEnter(Collider _col)
	{
		Enemy enemy = _col.GetComponent<Enemy>();

		if(enemy != null)
		{
			// The Contains check keeps each enemy in the list once, so the single removal in
			// OnTriggerExit is enough to clear it.
			if (!m_listEnemys.Contains(enemy))
			{
				m_listEnemys.Add(enemy);
			}
		}
	}

	void OnTriggerExit(Collider _col)
	{
		Enemy enemy = _col.GetComponent<Enemy>();

		// weil man nicht direkt aus einer Liste removen kann, die enumeriert wird
		for(int k = 0; k < m_listEnemys.Count; k++)
		{
			if (enemy == m_listEnemys[k])
			{
				m_listEnemys.RemoveAt(k);
				return;
			}
		}
	}

	public void combat()
	{
		// Walking backwards means RemoveAt(i) only shifts entries that have already been visited,
		// so none are skipped.
		for (int i = m_listEnemys.Count - 1; i >= 0; i--)
		{
			// Entries whose enemy was destroyed compare equal to null under Unity's equality and
			// are skipped.
			if (m_listEnemys[i] != null)
			{
				// An enemy whose kill returns false stays in the list and is tried again on the
				// next combat call.
				if (m_listEnemys[i].kill())
				{
					m_listEnemys.RemoveAt(i);
				}
			}
		}
	}
}
