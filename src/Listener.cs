/*
 * Lets components answer Messager events set up in the inspector. MsgListener registers each
 * MonoListener in its list on Awake and removes them on OnDestroy. Each MonoListener subscribes
 * under its gameEvent name with the handler matching argsType and forwards the message to the
 * matching UnityEvent. MsgListener can also run an inspector-set action after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OrderEvent : UnityEvent<Order> { }

[System.Serializable]
public class StrEvent : UnityEvent<string> { }

public class MsgListener:MonoBehaviour
{
    [System.Serializable]
    public struct DelayToDo
    {
        public float delay;
        public UnityEvent todo;
    }

    public List<MonoListener> list;
    public List<DelayToDo> delayToDoList;

    /// <summary>
    /// ContextMenu lets Awake be run again from the component menu, which calls AddListener on each
    /// item again.
    /// </summary>
    [ContextMenu("AddListener")]
    void Awake()
    {
        foreach (var item in list)
        {
            item.AddListener();
        }
    }
    void OnDestroy()
    {
        foreach (var item in list)
        {
            item.RemoveListener();
        }
    }

    /// <summary>
    /// index must be valid for delayToDoList and is read again after the wait, so changing the list
    /// meanwhile changes what runs.
    /// </summary>
    public void DelayDo(int index)
    {
        StartCoroutine(InvokeToDo(index));
    }

    IEnumerator InvokeToDo(int index)
    {
        yield return new WaitForSeconds(delayToDoList[index].delay);
        delayToDoList[index].todo.Invoke();
    }
}

[Serializable]
public class MonoListener
{
    public string gameEvent;
    public sendMessage.Type argsType;
    public UnityEvent ev;
    public UnityEngine.UI.InputField.OnChangeEvent strEv;
    public OrderEvent odEv;

    /// <summary>
    /// Types other than these three register nothing; removal needs the same argsType, since each
    /// case passes a handler of a different delegate type.
    /// </summary>
    public void AddListener()
    {
        switch (argsType)
        {
            case sendMessage.Type.None:
                Messager.AddListener(gameEvent, Excute);
                break;
            case sendMessage.Type.String:
                Messager.AddListener<string>(gameEvent, Excute);
                break;
            case sendMessage.Type.OrderLine:
                Messager.AddListener<Order>(gameEvent, Excute);
                break;
        }
    }

    public void RemoveListener()
    {
        switch (argsType)
        {
            case sendMessage.Type.None:
                Messager.RemoveListener(gameEvent, Excute);
                break;
            case sendMessage.Type.String:
                Messager.RemoveListener<string>(gameEvent, Excute);
                break;
            case sendMessage.Type.OrderLine:
                Messager.RemoveListener<Order>(gameEvent, Excute);
                break;
        }
    }

    void Excute()
    {
        ev.Invoke();
    }

    void Excute(string args)
    {
        strEv.Invoke(args);
    }

    void Excute(Order args)
    {
        odEv.Invoke(args);
    }
    
}
