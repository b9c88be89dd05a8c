using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen of the UI (title, game, gallery, archive ...), known by its object's name. Init
/// runs once when it first wakes; UIWindowManager opens and closes it.
/// </summary>
public class UIWindow : MonoBehaviour
{
    void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Sits on the UI root and shows one of its child windows at a time: "OpenUIWindow" (name) closes
/// the shown window and opens the named one, "OpenBackWindow" goes back to the window before.
/// </summary>
public class UIWindowManager : MonoBehaviour
{
    UIWindow current;

    /// <summary>
    /// Windows opened before the current one, oldest first.
    /// </summary>
    List<UIWindow> history = new List<UIWindow>();

    void Awake()
    {
        Messager.AddListener<string>("OpenUIWindow", Open);
        Messager.AddListener("OpenBackWindow", Back);
        // The window already shown in the scene is the current one.
        foreach (var window in GetComponentsInChildren<UIWindow>(true))
        {
            if (window.gameObject.activeSelf)
                current = window;
        }
    }

    void OnDestroy()
    {
        Messager.RemoveListener<string>("OpenUIWindow", Open);
        Messager.RemoveListener("OpenBackWindow", Back);
    }

    /// <summary>
    /// Opening a window that is in the history goes back to it, dropping what was opened after it;
    /// an unknown name changes nothing.
    /// </summary>
    public void Open(string name)
    {
        UIWindow window = null;
        foreach (var item in GetComponentsInChildren<UIWindow>(true))
        {
            if (item.name == name)
                window = item;
        }
        if (window == null)
        {
            Debug.LogWarning("找不到窗口<" + name + ">");
            return;
        }
        int index = history.IndexOf(window);
        if (index >= 0)
            history.RemoveRange(index, history.Count - index);
        else if (current != null && current != window)
            history.Add(current);
        Show(window);
    }

    /// <summary>
    /// With no window before the current one, nothing changes.
    /// </summary>
    public void Back()
    {
        if (history.Count == 0)
            return;
        UIWindow window = history[history.Count - 1];
        history.RemoveAt(history.Count - 1);
        Show(window);
    }

    void Show(UIWindow window)
    {
        if (current != null && current != window)
            current.Close();
        current = window;
        window.Open();
    }
}
