/*
 * Defines toggle lists keyed by Daytime: a setting enables or disables its objects and fires its
 * event only when asked for its own phase.
 */
using UnityEngine;
using UnityEngine.Events;
[System.Serializable]
public struct SourandingSetting
{
    public Daytime time;
    public ObjectSetArray objs;
    public UnityEvent onEnable;
    public void Set(Daytime now)
    {
        // Any phase other than time is a no-op; for example, an evening setting ignores a morning
        // call.
        if (now != time) { return; }
        objs.Set();
        onEnable.Invoke();
    }
}
[System.Serializable]
public struct ObjectSet
{
    public Object obj;
    public bool active;
    public void Set()
    {
        Set(active);
    }
    public void Set(bool active)
    {
        if (obj != null)
        {
            // Only an exact GameObject has its active state set; any other object is cast to
            // Behaviour and has its enabled flag set.
            if (obj.GetType() == typeof(GameObject))
            {
                (obj as GameObject).SetActive(active);
            }
            else
            {
                (obj as Behaviour).enabled = active;
            }
        }
    }
}

/// <summary>
/// Applies each ObjectSet in the array, either with its own flag or with one shared value.
/// </summary>
[System.Serializable]
public class ObjectSetArray : ArraySet<ObjectSet>
{
    public void Set()
    {
        foreach (var item in array)
        {
            item.Set();
        }
    }
    public void Set(bool active)
    {
        foreach (var item in array)
        {
            item.Set(active);
        }
    }
}
