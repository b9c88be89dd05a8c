using UnityEngine;

/// <summary>
/// One shared component: Instance finds it in the scene or makes an object for it. Init runs on
/// Awake of the first instance; a second instance removes itself.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var found = FindObjectsOfType<T>();
                if (found.Length > 0)
                    instance = found[0];
                else
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = (T)this;
        Init();
    }

    /// <summary>
    /// Set-up of the instance, called once on Awake.
    /// </summary>
    protected virtual void Init()
    {
    }

    /// <summary>
    /// Releases what Init took (listeners and the like).
    /// </summary>
    public virtual void Dispose()
    {
    }
}
