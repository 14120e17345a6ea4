/*
 * Persistent bootstrap that seeds Unity's random generator, makes sure a GameHandler exists, loads
 * graphic_scene additively and creates a SegmentLoader for gameplay scenes. The first instance
 * survives scene loads; a later copy creates a SegmentLoader unless the scene is start_scene, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SegmentPreLoader : MiBehaviour
{
    private static SegmentPreLoader m_instance;
    public static SegmentPreLoader instance
    {
        get
        {
            return m_instance;
        }
        set
        {
            m_instance = value;
        }
    }

    public SegmentLoader m_segmentLoader;
    public GameObject[] m_arGoSegments;
    public Segment[] m_arSegments;
    public int m_iRandomSeed = -1;
    
    protected override void Awake()
    {
        base.Awake();

        // A seed of -1 picks one at random; any other value repeats the same random layout for
        // that seed.
        if (m_iRandomSeed == -1)
        {
            m_iRandomSeed = UnityEngine.Random.Range(0, int.MaxValue);
        }
        UnityEngine.Random.seed = m_iRandomSeed;
        
        m_transThis.position = Vector3.zero;
        if(GameHandler.instance == null)
        {
            MenuHandler.CurrentState = MenuHandler.State.InGame;
            GameHandler.create();
        }
        if(m_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            m_instance = this;
        }
        else
        {
            /* Instantiate new Segment Loader if not on start_scene */
            if(Application.loadedLevelName != "start_scene")
            {
                Instantiate(m_segmentLoader.gameObject);    
            }
            
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        
    }
   
    IEnumerator Start()
    {
        Application.LoadLevelAdditive("graphic_scene");
        yield return null;
        
        // After one frame, a loader is created unless the scene is start_scene or main_scene.
        if(Application.loadedLevelName != "start_scene" && Application.loadedLevelName != "main_scene")
        {
            Instantiate(m_segmentLoader.gameObject);
        }
    }

    public void changeBarrelSkins(GameObject _goSkin)
    {
    }
}
