/*
 * A simulated phone that keeps opened screens on a stack above the desktop. OpenPanel hides the
 * current top, or the desktop, and pushes the new screen. Back pops the top screen and reveals
 * what lies below, and the circle button unwinds the whole stack. Show resets to the desktop, and
 * disabling the phone unwinds the stack so the next open starts there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PhoneSimulator : MonoBehaviour
{
    public GameObject desktop;
    public TwitterPanel twitterPanel;
    public NewsListPanel newsList;
    public NewsPanel newsPanel;
    private Stack<GameObject> stack = new Stack<GameObject>();
    public bool canShut = false;
    public void Show()
    {
        stack.Clear();
        desktop.SetActive(true);
        this.canShut = false;
        this.gameObject.SetActive(true);
        twitterPanel.Init(this);
    }
    public void OnQuitClick()
    {
        // canShut is reset to false by each Show. This broadcast only reports which choice
        // applies, and the phone itself hides on "ShutDown".
        if (canShut)
        {
            Messager.Broadcast("Select", "Shut");
        }
        else
        {
            Messager.Broadcast("Select", "CantShut");
        }
    }

    private void OnEnable()
    {
        Messager.AddListener("ShutDown", ShutDown);
    }
    private void OnDisable()
    {
        Messager.RemoveListener("ShutDown", ShutDown);
        OnCircleClick();
    }
    private void ShutDown()
    {
        this.gameObject.SetActive(false);
    }
    public void OpenPanel(GameObject go)
    {
        if (stack.Count > 0)
        {
            stack.Peek().SetActive(false);
        }
        else
        {
            desktop.SetActive(false);
        }
        go.SetActive(true);
        stack.Push(go);
    }

    public void OnBackBtnClick()
    {
        if (stack.Count > 0)
        {
            stack.Pop().SetActive(false);
        }
        if (stack.Count > 0)
        {
            stack.Peek().SetActive(true); ;
        }
        else
        {
            desktop.SetActive(true);
        }
    }

    public void OnCircleClick()
    {
        while (stack.Count > 0)
        {
            OnBackBtnClick();
        }
    }

    public void ReadNews(Twitter twitter)
    {
        Singleton<DataManager>.Instance.ReadNews(twitter);
        // Marks the news as read, loads it into the news panel and opens that panel on top of the
        // stack.
        this.newsPanel.Set(twitter.ID);
        OpenPanel(this.newsPanel.gameObject);
    }

    public void Reset()
    {
        twitterPanel.Clear();
    }


}
