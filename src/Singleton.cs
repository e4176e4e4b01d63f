using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One live instance per type, reached through Instance. A copy made while another instance lives
/// destroys itself. A persistent one (IsPersistent, chosen per object by the scene) is kept across
/// scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    /// <summary>Kept across scene loads by DontDestroyOnLoad (set by the scene).</summary>
    public bool IsPersistent;

    /// <summary>
    /// The live instance. Asked before that instance's Awake, it is looked up among the scene's
    /// objects.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
            }

            return s_Instance;
        }
    }

    public virtual void Awake()
    {
        if (s_Instance != null && !ReferenceEquals(s_Instance, this))
        {
            Destroy(gameObject);
            return;
        }

        s_Instance = this as T;
        if (IsPersistent)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>Only the live instance hears scene loads, not a copy about to be destroyed.</summary>
    public virtual void OnEnable()
    {
        if (ReferenceEquals(s_Instance, this))
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    public virtual void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public virtual void OnDestroy()
    {
        if (ReferenceEquals(s_Instance, this))
        {
            s_Instance = null;
        }
    }

    public virtual void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
    }
}
