using System.Collections;
using UnityEngine;

/// <summary>
/// A chat message on the phone, "[QQ|me|text]", "[QQ|other|text]" or "[QQ|text]" (a notice);
/// the Chinese words 我 and 对方 name me and other. It is broadcast as "QQ" for the message list,
/// whose items (MsgBase) show it.
/// </summary>
public class OrderMsg : Order
{
    public override Line type => Line.QQ;

    public enum Type
    {
        other,
        me,
        qq,
    }

    public Type msgType = Type.qq;

    public string content;

    public OrderMsg(string fullLine) : base(fullLine)
    {
        string body = Order.Body(fullLine);
        string[] strs = body.Split(new char[] { '|', ':', '：' }, 2);
        content = body;

        if (strs.Length > 1)
        {
            string word = strs[0].Trim();
            if (word == "我") msgType = Type.me;
            else if (word == "对方") msgType = Type.other;
            else if (!System.Enum.TryParse(word, true, out msgType))
            {
                msgType = Type.qq;
                return;
            }
            content = strs[1].Trim();
        }
    }

    public override IEnumerator Resume()
    {
        Messager.Broadcast<OrderMsg>("QQ", this);
        yield return null;
    }

    public override string ToString()
    {
        return $"[QQ|{msgType}|{content}]";
    }
}
