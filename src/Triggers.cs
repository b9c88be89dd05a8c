/*
 * Drives a zone trigger for the object named "player". Entering fires enter and arms key and click
 * waiting, and leaving fires exit and disarms both. While the player stays, Update checks every
 * configured key, broadcasting its target on "Select", and runs click on a left mouse press. With
 * oneshot set, the first key or click disarms further input until the player re-enters. The public
 * helpers forward strings to the message channels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("AVGMaker/Trigger")]
public class Triggers : MonoBehaviour
{

    public bool oneshot;
    public UnityEvent click;
    public UnityEvent enter;
    public UnityEvent exit;
    [HideInInspector]
    public bool waitKey = false;
    [HideInInspector]
    public bool waitClick = false;
    bool stay = false;
    public List<KeyEvent> keyEvent = new List<KeyEvent>();

    [Serializable]
    public struct KeyEvent
    {
        public KeyCode key;
        public string target;

        /// <summary>
        /// Called every frame from the owner's Update while the player is inside, so GetKeyDown
        /// fires once per press.
        /// </summary>
        public void WaitKey(Triggers owner)
        {
            if (Input.GetKeyDown(key))
            {
                Messager.Broadcast("Select", target);
                // A oneshot trigger stops all key and click waiting and clears the tips text.
                if (owner.oneshot)
                {
                    owner.waitKey = false;
                    owner.waitClick = false;
                    Messager.Broadcast("ShowTips", "");
                }
            }
        }
    }
    event Action<Triggers> callback;

    /// <summary>
    /// Binds every key entry into one event, so Update runs them all with a single call.
    /// </summary>
    void Start()
    {
        foreach (var item in keyEvent)
        {
            callback += item.WaitKey;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "player")
        {
            // Repeat enter calls are ignored until an exit clears stay.
            if (stay) { return; }
            stay = true;
            // After a oneshot key press, waitKey stays false, so re-arming needs a full exit and
            // re-entry.
            if (!waitKey)
            {
                enter.Invoke();
                waitKey = true;
            }
            if (!waitClick)
            {
                waitClick = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == "player")
        {
            stay = false;
            exit.Invoke();
            waitKey = false;
            waitClick = false;
        }
    }

    void Update()
    {
        if (stay)
        {
            // Key entries are checked before the mouse.
            if (waitKey)
                callback?.Invoke(this);
            if (Input.GetMouseButtonDown(0) && waitClick)
            {
                click.Invoke();
                if (oneshot) { waitClick = false; }
            }
        }
    }

    void OnClick()
    {
        // Clicks are ignored while the cursor is hidden or the component is inactive.
        if (isActiveAndEnabled && Cursor.visible)
        {
            click.Invoke();
        }
    }

    public void CameraMove(string target)
    {
        Messager.Broadcast("CameraMove", target);
    }

    public void SetTarget(string target)
    {
        Messager.Broadcast("Select", target);
        Messager.Broadcast("ShowTips", "");
    }
    public void ShowTips(string Tips)
    {
        Messager.Broadcast("ShowTips", Tips);
    }

    public void SetActive(string list)
    {
        // An empty string or "null" hides this object; otherwise it stays visible only if its name
        // is in the "|" list.
        if (string.IsNullOrEmpty(list) || list == "null") { gameObject.SetActive(false); return; }
        var names = list.Split('|');
        gameObject.SetActive(Array.Exists(names, item => item == this.name));
    }
}
