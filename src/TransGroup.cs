/*
 * Wraps a list of SingleGroup items and converts implicitly to and from a plain List.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TransGroup : ReorderableList<SingleGroup>
{
    public static implicit operator TransGroup(List<SingleGroup> list)
    {
        return new TransGroup() { List = list };
    }
    public static implicit operator List<SingleGroup>(TransGroup group)
    {
        return group.List;
    }
}
