using UnityEngine;

/// <summary>
/// One shared instance of a plain class, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }

    /// <summary>
    /// Drops the instance; the next use of Instance makes a new one.
    /// </summary>
    public static void Release()
    {
        instance = null;
    }
}
