/*
 * Serializable dictionary held in two parallel lists, usable as a field on any serialized object.
 * It behaves like MonoDictionary, except that assigning through the indexer adds a missing key.
 * SerializedDict<T> fixes the key type to string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class SerializedDictionaryBase { }

/// <summary>
/// String-keyed form, so a field can name only the value type.
/// </summary>
[Serializable]
public class SerializedDict<T>:SerializedDictionary<string,T> { }

[Serializable]
public abstract class SerializedDictionary<TKey, TValue> : SerializedDictionaryBase, IDictionary<TKey, TValue>
{
    [SerializeField]
    List<TKey> _key;

    /// <summary>
    /// Public, so code editing it directly must keep its length equal to _key.
    /// </summary>
    [SerializeField]
    public List<TValue> _value;

    public List<TKey> Keys
    {
        get
        {
            if (_key == null)
            {
                _key = new List<TKey>();
            }
            return _key;
        }
    }

    public List<TValue> Values
    {
        get
        {
            if (_value == null)
            {
                _value = new List<TValue>();
            }
            return _value;
        }
    }

    public int Count => Values.Count;

    public bool Contains(TKey str) => Keys.Contains(str);
    public bool ContainsKey(TKey str) => Keys.Contains(str);

    /// <summary>
    /// A duplicate key is ignored and the first value stays.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        if (!Keys.Contains(key))
        {
            Keys.Add(key);
            Values.Add(value);
        }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        value = default(TValue);
        var index = Keys.IndexOf(key);
        if (index == -1) return false;

        value = Values[index];
        return true;

    }

    public bool Remove(TKey key)
    {
        return Remove(Keys.IndexOf(key));
    }

    public bool Remove(int index)
    {
        if (index >= 0)
        {
            Keys.RemoveAt(index);
            Values.RemoveAt(index);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reading a missing key throws. Writing one adds it: on an empty dictionary d["a"] = 1 adds a
    /// pair, then d["a"] = 2 overwrites it.
    /// </summary>
    public TValue this[TKey key]
    {
        get { return _value[Keys.IndexOf(key)]; }
        set
        {
            if (Keys.Contains(key))
                _value[Keys.IndexOf(key)] = value;
            else
                Add(key, value);
        }
    }

    ICollection<TKey> IDictionary<TKey, TValue>.Keys => Keys;

    #region ICollection

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        Add(item.Key, item.Value);
    }

    /// <summary>
    /// Replaces both lists, leaving an empty but non-null dictionary.
    /// </summary>
    public void Clear()
    {
        _key = new List<TKey>();
        _value = new List<TValue>();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        if (TryGetValue(item.Key, out TValue value))
            if (Equals(item.Value, value))
                return true;
        return false;
    }

    /// <summary>
    /// Pairs are copied in list order. The array needs Count slots from arrayIndex on.
    /// </summary>
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        for (int i = 0; i < this.Count; i++)
        {
            array[arrayIndex + i] = new KeyValuePair<TKey, TValue>(Keys[i], Values[i]);
        }
    }

    public bool IsReadOnly { get; set; }

    #endregion

    #region ICollection

    /// <summary>
    /// Removes the pair only when both the key and the value match.
    /// </summary>
    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        var index = Keys.IndexOf(item.Key);
        if (index >= 0 && Equals(item.Value, Values[index]))
        {
            _key.RemoveAt(index);
            _value.RemoveAt(index);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Yields pairs in insertion order, rebuilt from the two lists at each index.
    /// </summary>
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        for (int i = 0; i < Count; i++)
        {
            yield return new KeyValuePair<TKey, TValue>(Keys[i], Values[i]);
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        for (int i = 0; i < Count; i++)
        {
            yield return new KeyValuePair<TKey, TValue>(Keys[i], Values[i]);
        }
    }

    ICollection<TValue> IDictionary<TKey, TValue>.Values => _value;

    #endregion
}
