/*
 * A static pool keyed by GameObject name. Create reuses a recycled component with the original's
 * name, or instantiates a clone renamed to that name so it later recycles under the same key.
 * Recycle reparents components under a hidden pool object, and names shared across types share one
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    private static Transform poolParent;

    private static Transform PoolParent
    {
        get
        {
            if (poolParent == null)
            {
                GameObject gameObject = new GameObject("pool");
                // The parent is inactive, so pooled children are inactive in the hierarchy without
                // their own active flag changing. Reparenting them under an active parent in
                // Create shows them again.
                gameObject.SetActive(false);
                // The pool object survives scene loads, so pooled objects do too.
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                poolParent = gameObject.transform;
            }
            return poolParent;
        }
    }

    public static T Create<T>(T original, Transform parent) where T : Component
    {
        string key = original.name;
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            var obj = pool[key][0];
            pool[key].Remove(obj);
            obj.transform.SetParent(parent);
            // If a different component type was pooled under the same name, this cast yields null.
            return obj as T;
        }
        else
        {
            var clone = UnityEngine.Object.Instantiate(original, parent);
            // Removes Unity's "(Clone)" suffix, so the key matches the original's.
            clone.name = key;
            return clone;
        }
    }

    public static void Recycle(Component comp)
    {
        string key = comp.name;
        comp.transform.SetParent(PoolParent);
        if (!pool.ContainsKey(key)) pool[key] = new List<Component>();
        pool[key].Add(comp);
    }

    /// <summary>
    /// Extension form, so a list can call Recycle() on itself. The list is emptied so callers can
    /// refill it.
    /// </summary>
    public static void Recycle<T>(this List<T> list) where T : Component
    {
        foreach (var item in list)
        {
            Recycle(item);
        }
        list.Clear();
    }

    private static Dictionary<string, List<Component>> pool = new Dictionary<string, List<Component>>();
}
