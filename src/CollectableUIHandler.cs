/*
 * Tracks registered Collectable objects so clearCollectables can destroy their GameObjects
 * together and leave the list empty.
 */
using System.Collections.Generic;

public class CollectableUIHandler: MiSingleton<CollectableUIHandler>
{

    List<Collectable> m_lCollectableList = new List<Collectable>();

	public void registerCollectable(Collectable _collectable)
    {
        m_lCollectableList.Add(_collectable);
    }

    public void clearCollectables()
    {
        // Drops entries already destroyed elsewhere, so .gameObject below is never read from a
        // destroyed object.
        m_lCollectableList.RemoveAll(item => item == null);
        for (int i = 0; i < m_lCollectableList.Count; i++)
        {
            UnityEngine.Object.Destroy(m_lCollectableList[i].gameObject);
        }
        m_lCollectableList.Clear();
    }
}
