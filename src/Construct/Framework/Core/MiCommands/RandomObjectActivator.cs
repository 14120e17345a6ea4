/*
 * Keeps at most one object active per group. chooseRandomObjects deactivates every listed object,
 * then activates one random member of each group or none. It runs in Start when m_bShuffleAtStart
 * is set; clearDeactivatedObjects destroys and removes every object that is currently inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomObjectActivator : MonoBehaviour {

    public string m_strShuffleName = string.Empty;
    public bool m_bShuffleAtStart = true;
    [System.Serializable]
    public class ObjectList
    {
        public string m_strGroupName = string.Empty;
        public List<GameObject> m_listObjectGroup = new List<GameObject>();
    }
    public List<ObjectList> m_listObjectGroups = new List<ObjectList>();

    // methods -----------------------------------------------------------------------
    public void Start()
    {
        if (m_bShuffleAtStart)
        {
            chooseRandomObjects();
        }
    }

    public void clearDeactivatedObjects()
    {
        for (int i = 0; i < m_listObjectGroups.Count; i++)
        {
            for (int j = 0; j < m_listObjectGroups[i].m_listObjectGroup.Count; j++)
            {
                GameObject gobj = m_listObjectGroups[i].m_listObjectGroup[j];
                if (!gobj.activeSelf)
                {
                    DestroyImmediate(gobj);
                    // Decrementing j keeps the loop on the element that moved into the removed
                    // slot.
                    m_listObjectGroups[i].m_listObjectGroup.RemoveAt(j--);
                }
            }
        }
    }

    public void chooseRandomObjects()
    {
        // deactivate all
        for (int i = 0; i < m_listObjectGroups.Count; i++)
        {
            foreach (GameObject gobj in m_listObjectGroups[i].m_listObjectGroup)
            {
                gobj.SetActive(false);
            }
        }

        // active one per group
        for (int i = 0; i < m_listObjectGroups.Count; i++)
        {

            List<GameObject> listObjects = m_listObjectGroups[i].m_listObjectGroup;
            // Skips the group with chance 1/(n+1), which makes "none" as likely as each single
            // object. With 3 objects, none is active 25% of the time and each object is active
            // 0.75 × 1/3 = 25% of the time. An empty group is almost always skipped here, and the
            // count check covers the rest.
            if (Random.value < (1.0f / (listObjects.Count + 1))) continue;
            if (listObjects.Count > 0)
            {
                listObjects[Random.Range(0, listObjects.Count)].SetActive(true);
            }
        }
    }
}
