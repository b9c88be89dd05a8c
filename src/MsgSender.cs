/*
 * Broadcasts its inspector-set sendMessage from Send or the context menu.
 */
using UnityEngine;

public class MsgSender:MonoBehaviour
{
    public sendMessage sendMessage;

    [ContextMenu("BroadCast")]
    public void Send()
    {
        sendMessage.BroadCast();
    }
}
