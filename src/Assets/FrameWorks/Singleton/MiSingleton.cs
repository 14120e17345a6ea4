/*
 * Keeps one shared instance per type T in three ways: a component placed in a scene, a component
 * built on first read, and a plain class built with new on first read. Each closed generic type
 * has its own static field.
 */
using UnityEngine;

public class MiSingleton<T> : MiBehaviour where T : MiBehaviour
{
    private static T m_Instance    = null ;

    public static	T	instance    {
        get {
            if( m_Instance == null ){
                // The instance is only set in Awake, so a read before that logs this and returns
                // null.
                Debug.LogError("MiSingleton is not in the scene! If you need a Lazy implementation use MiSingletonLazy instead!") ;
            }

            return m_Instance ;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The first Awake claims the slot; later copies stay alive but are not returned.
        if(m_Instance == null)
        {
            m_Instance  = GetComponent<T>();
            DontDestroyOnLoad(gameObject);
        }
    }
    
    
}

public class MiSingletonLazy<T> : MiBehaviour where T : MiBehaviour
{
    private static T m_Instance = null;
    
    public static	T	instance    {
        get {
            if( m_Instance == null ){
                var goSingleton	= new GameObject( typeof(T).ToString() ) ;
                // AddComponent runs Awake at once, which already stores this same component.
                m_Instance	        = goSingleton.AddComponent<T>() ;
                DontDestroyOnLoad( goSingleton ) ;
            }
            
            return m_Instance ;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        if(m_Instance == null)
        {
            m_Instance  = GetComponent<T>();
        }
    }
    
}

public class MiSingletonNoMono<T> where T : class,new()
{
    private static T m_Instance    = null ;
    
    public static T instance    {
        get {
            if( m_Instance == null ){
                m_Instance  = new T();
            }
            
            return m_Instance ;
        }
    }
}
