using System.Collections;

public class OrderTarget : Order
{
    public override Line type => Line.Target;

    public string target;


    public OrderTarget(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        target = fullLine.Trim();

        // END is found by substring, so any label containing "END" (for example "ENDING") becomes
        // END.
        if (fullLine.Contains("结束") || fullLine.ToUpper().Contains("END"))
            target = "END";
        else if (fullLine.Contains("不选") || fullLine.Contains("时间到") || fullLine.ToUpper().Contains("NONE"))
            target = "NONE";
        else if (fullLine.ToUpper().Contains("BEGIN"))
            target = "BEGIN";
        else if (fullLine.Contains("其他情况") || fullLine == "其它情况" || fullLine.ToUpper().Contains("ELSE"))
            target = "ELSE";
        else if (fullLine.Contains("NEXT"))
            target = "NEXT";
    }

    public override IEnumerator Resume()
    {
        // Reaching a target broadcasts its name as an event.
        Messager.Broadcast(target);
        yield return null;
    }

    public override string ToString()
    {
        return $"<{target}>";
    }
}
