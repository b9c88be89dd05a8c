// Stand-in for the NGUI library's UIButton: a small working replacement written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clickable button: the OnClick message runs its onClick list.
/// </summary>
public class UIButton : UIButtonColor
{
    /// <summary>
    /// The button whose onClick list is running.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Clickable: the component is enabled and the object's collider, if any, too.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
    }

    /// <summary>
    /// Sent by the UI on a click; a disabled button ignores it.
    /// </summary>
    public virtual void OnClick()
    {
        if (!isEnabled) return;
        UIButton prev = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = prev;
    }
}
