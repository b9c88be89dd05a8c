// Stand-in for the NGUI library's UIToggle: a small working replacement written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on/off check box. Toggles sharing a non-zero group act as radio buttons: turning one on
/// turns the other enabled ones off.
/// </summary>
public class UIToggle : MonoBehaviour
{
    static List<UIToggle> list = new List<UIToggle>();

    public int group = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected bool mIsActive = false;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    /// <summary>
    /// Changes the state and runs onChange; setting the current state does nothing.
    /// </summary>
    public void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group) other.Set(false);
            }
        }
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>
    /// A click flips the state; a grouped toggle that is on stays on.
    /// </summary>
    public void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && mIsActive) return;
        Set(!mIsActive);
    }
}
