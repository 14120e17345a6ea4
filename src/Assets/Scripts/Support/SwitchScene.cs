/*
 * A debug button that survives scene loads and steps through scenes by name. It loads the first
 * entry of m_strScenes on Awake, and each click loads the next one. buildSceneNameList fills
 * m_strScenes from the names of m_objScenes.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    public Object[] m_objScenes;
    public string[] m_strScenes;

    private int m_iCurrentScene = 0;

    private Rect m_rectButton;

    void Awake()
    {
        DontDestroyOnLoad(this);

        float fWidth = 100f;

        // The button is 100 wide and 50 tall, in the top-right corner.
        m_rectButton = new Rect(Screen.width - fWidth, 0, fWidth, fWidth / 2.0f);
        
        Application.LoadLevel(m_strScenes[m_iCurrentScene]);
    }

    void OnGUI()
    {
        if (GUI.Button(m_rectButton, "Next Scene"))
        {
            m_iCurrentScene++;
            // Wraps by the length of m_objScenes, so the two arrays are expected to have the same
            // length. With three scenes, the order is 0, 1, 2, 0.
            if(m_iCurrentScene == m_objScenes.Length)
            {
                m_iCurrentScene = 0;
            }
            
            Application.LoadLevel(m_strScenes[m_iCurrentScene]);
        }
    }

    public void buildSceneNameList()
    {
        m_strScenes = new string[m_objScenes.Length];

        for (int i = 0; i < m_objScenes.Length; i++)
        {
            m_strScenes[i] = m_objScenes[i].name;
        }
    }
}
