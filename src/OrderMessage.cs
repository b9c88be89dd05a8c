using System.Collections;
using System.Collections.Generic;

public class OrderMessage : Order
{
    public override Line type => Line.Message;

    public string[] Strs;

    public OrderMessage(string fullLine) : base(fullLine)
    {
        // The line is split into at most three parts, so a message argument may itself contain
        // colons, bars or spaces.
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        char[] cs = { ':', '：', '|', ' ' };

        Strs = fullLine.Split(cs,3, System.StringSplitOptions.RemoveEmptyEntries);
    }

    public override IEnumerator Resume()
    {
        if(Strs != null && Strs.Length > 2)
        {
            // Strs[1] is the event name and Strs[2] its single string argument; Strs[0] is the
            // command word.
            Messager.Broadcast(Strs[1], Strs[2]);
        }
        else if (Strs.Length > 1)
        {
            Messager.Broadcast(Strs[1]);
        }

        yield return null;
    }

    public override string ToString()
    {
        var s = "【";
        foreach (var item in Strs)
        {
            s += item + '|';
        }
        return s.TrimEnd('|') + '】';
    }
}
