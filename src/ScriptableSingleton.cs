using UnityEngine;

/// <summary>
/// One shared data object, made empty on first use and filled by its users.
/// </summary>
public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = CreateInstance<T>();
            return instance;
        }
    }
}
