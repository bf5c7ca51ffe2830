/*
 * Gives each MonoBehaviour subclass T one shared instance. Instance first searches the scene, then
 * creates a new GameObject carrying T. Awake registers the first instance and keeps it across
 * scene loads.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if (m_Instance == null)
                {
                    m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // Init runs only for instances created here, not for ones found or registered
                    // in Awake.
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }

    public virtual void Init()
    {
    }

    private void OnApplicationQuit()
    {
        m_Instance = default(T);
    }
}
