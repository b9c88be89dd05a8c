// Stand-in for the NGUI library's EventDelegate: a small working replacement written from the game's callers.
using System.Collections.Generic;

/// <summary>
/// One callback in an NGUI event list (a button's onClick, a toggle's onChange ...).
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    /// <summary>
    /// Appends the callback to the list; adding one twice makes it run twice.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Runs every callback in order; a null list (an unset event) does nothing. Callbacks may
    /// clear the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
        }
    }
}
