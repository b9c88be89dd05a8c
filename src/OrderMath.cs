using System.Collections;
using System.Collections.Generic;

public class OrderMath : Order
{
    public override Line type => Line.Math;

    private string line;

    public OrderMath(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        // The text after the command word is kept whole and handed to EqualTo as one assignment
        // expression.
        line = fullLine.Split(Order.splitChars, 2, System.StringSplitOptions.RemoveEmptyEntries)[1].Trim();
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);
        Singleton<DataManager>.Instance.PlayerData.var.EqualTo(line);
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"[Math|{line}]";
    }
}
