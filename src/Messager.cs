using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<in T>(T arg1);
public delegate void Callback<in T, in U>(T arg1, U arg2);
public delegate void Callback<in T, in U, in V>(T arg1, U arg2, V arg3);

/// <summary>
/// Static event bus: listeners are kept per event name, with any of the Callback signatures.
/// A broadcast reaches only the listeners whose signature takes its arguments.
/// </summary>
public static class Messager
{
    static Dictionary<string, List<Delegate>> events = new Dictionary<string, List<Delegate>>();

    static void Add(string eventType, Delegate handler)
    {
        if (handler == null) return;
        if (!events.TryGetValue(eventType, out var list))
        {
            list = new List<Delegate>();
            events[eventType] = list;
        }
        list.Add(handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        if (handler == null || !events.TryGetValue(eventType, out var list)) return;
        list.Remove(handler);
        if (list.Count == 0) events.Remove(eventType);
    }

    /// <summary>
    /// Copies the listeners, so handlers may add or remove listeners while the event runs.
    /// </summary>
    static Delegate[] Snapshot(string eventType)
    {
        if (!events.TryGetValue(eventType, out var list)) return Array.Empty<Delegate>();
        return list.ToArray();
    }

    /// <summary>
    /// A listener removed by an earlier handler of the same broadcast is not called.
    /// </summary>
    static bool Listening(string eventType, Delegate handler)
    {
        return events.TryGetValue(eventType, out var list) && list.Contains(handler);
    }

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        foreach (var d in Snapshot(eventType))
        {
            if (d is Callback callback && Listening(eventType, d))
                callback();
        }
    }

    /// <summary>
    /// A listener taking a base type also hears it, e.g. Callback&lt;Order&gt; hears an OrderImage.
    /// </summary>
    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (var d in Snapshot(eventType))
        {
            if (d is Callback<T> callback && Listening(eventType, d))
                callback(arg1);
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        foreach (var d in Snapshot(eventType))
        {
            if (d is Callback<T, U> callback && Listening(eventType, d))
                callback(arg1, arg2);
        }
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        foreach (var d in Snapshot(eventType))
        {
            if (d is Callback<T, U, V> callback && Listening(eventType, d))
                callback(arg1, arg2, arg3);
        }
    }
}
