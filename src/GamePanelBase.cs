using UnityEngine;

/// <summary>
/// Base of the game's scene panels (conference, office). Init runs once when the panel wakes;
/// AddEvent runs each time its object is shown and DelEvent each time it is hidden, so its
/// listeners are live only while it shows. The figures are the player's variables.
/// </summary>
public abstract class GamePanelBase : MonoBehaviour
{
    public static int Day
    {
        get { return DataManager.Instance.PlayerData.var["Day"]; }
    }

    public static int Support
    {
        get { return DataManager.Instance.PlayerData.var["Support"]; }
        set { DataManager.Instance.PlayerData.var["Support"] = value; }
    }

    public static int Fund
    {
        get { return DataManager.Instance.PlayerData.var["Fund"]; }
        set { DataManager.Instance.PlayerData.var["Fund"] = value; }
    }

    public static int Chaos
    {
        get { return DataManager.Instance.PlayerData.var["Chaos"]; }
        set { DataManager.Instance.PlayerData.var["Chaos"] = value; }
    }

    public static int Rage
    {
        get { return DataManager.Instance.PlayerData.var["Rage"]; }
        set { DataManager.Instance.PlayerData.var["Rage"] = value; }
    }

    /// <summary>
    /// Panels keep OnEnable/OnDisable for themselves (a derived one hides a base one), so a
    /// GamePanelHook on the same object calls AddEvent/DelEvent.
    /// </summary>
    void Awake()
    {
        Init();
        if (GetComponent<GamePanelHook>() == null)
            gameObject.AddComponent<GamePanelHook>();
    }

    public virtual void Init()
    {
    }

    public virtual void AddEvent()
    {
    }

    public virtual void DelEvent()
    {
    }
}

/// <summary>
/// Added by GamePanelBase: runs the panels' AddEvent on show and DelEvent on hide.
/// </summary>
public class GamePanelHook : MonoBehaviour
{
    void OnEnable()
    {
        foreach (var panel in GetComponents<GamePanelBase>())
            panel.AddEvent();
    }

    void OnDisable()
    {
        foreach (var panel in GetComponents<GamePanelBase>())
            panel.DelEvent();
    }
}
