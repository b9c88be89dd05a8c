using UnityEngine;

/// <summary>
/// A serialized array of T; an empty array until set.
/// </summary>
[System.Serializable]
public class ArraySet<T> : ArraySetBase
{
    public T[] array = new T[0];
}
