/*
 * Defines an empty ArraySetBase class and floatList, a float ReorderableList with implicit
 * conversions from List<float> and float[].
 */
using System.Collections.Generic;
using UnityEngine;

public class ArraySetBase
{
}

[System.Serializable]
public class floatList : ReorderableList<float>
{
    public static implicit operator floatList(List<float> l)
    {
        return new floatList { List = l };
    }

    public static implicit operator floatList(float[] array)
    {
        return ReorderableList<float>.CopyArray(array) as floatList;
    }
}
