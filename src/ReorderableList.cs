/*
 * Wraps a public List<T> field as an IList<T> whose members forward to that list, with implicit
 * conversions to and from List<T> and to arrays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReorderableListBase
{
}

public class ReorderableList<T> : ReorderableListBase, IList<T>
{
    /// <summary>
    /// It can be null; most members then throw NullReferenceException, while enumeration yields
    /// nothing.
    /// </summary>
    public List<T> List;

    public int Count
    {
        get { return List.Count; }
    }

    public int Length
    {
        get { return List.Count; }
    }

    public void Add(T item)
    {
        List.Add(item);
    }

    public int IndexOf(T item)
    {
        return List.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        List.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        List.RemoveAt(index);
    }

    public T this[int index]
    {
        get
        {
            return List[index];
        }
        set
        {
            List[index] = value;
        }

    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public void Clear()
    {
        List.Clear();
    }

    public bool Contains(T item)
    {
        return List.Contains(item);
    }

    public void CopyTo(T[] Array, int index)
    {
        List.CopyTo(Array, index);
    }

    public bool Remove(T item)
    {
        return List.Remove(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
        if (List != null)
            for (int i = 0; i < List.Count; i++)
            {
                yield return List[i];
            }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        if (List != null)
            for (int i = 0; i < List.Count; i++)
            {
                yield return List[i];
            }
    }


    /// <summary>
    /// Builds a new list holding the array's elements in order; the array itself is not kept.
    /// </summary>
    public static ReorderableList<T> CopyArray(T[] Array)
    {
        ReorderableList<T> re = new ReorderableList<T>();
        re.List = new List<T>();
        foreach (T i in Array)
        {
            re.List.Add(i);
        }
        return re;
    }

    /// <summary>
    /// Wraps the given list itself, so changes through either object are shared.
    /// </summary>
    public static implicit operator ReorderableList<T>(List<T> identifier)
    {
        return new ReorderableList<T> { List = identifier };
    }

    public static implicit operator List<T>(ReorderableList<T> identifier)
    {
        return identifier.List;
    }

    /// <summary>
    /// Returns a new array copy of the current elements.
    /// </summary>
    public static implicit operator T[] (ReorderableList<T> identifier)
    {
        return identifier.List.ToArray();
    }

}
