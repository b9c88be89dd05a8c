using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 逻辑表达式
/// </summary>
public class OrderLogic : Order
{
    public override Line type => Line.Logic;

    public string line;

    public OrderLogic(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        string[] sArray = fullLine.Split(Order.splitChars, 2, System.StringSplitOptions.RemoveEmptyEntries);

        if (sArray.Length > 1)
            this.line = sArray[1];
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // A "?" marks the ternary form "cond ? a : b", where both full-width and ASCII marks are
        // accepted and the else branch is optional.
        if (line.Contains("?") || line.Contains("？"))
        {
            char[] c = { '?', '？', ':', '：' };
            string[] strs = line.Split(c);

            // Only the ternary form assigns; a plain condition that fails skips forward to the
            // next END or ELSE target.
            if (Singleton<DataManager>.Instance.PlayerData.var.Logic(strs[0]))
                Singleton<DataManager>.Instance.PlayerData.var.EqualTo(strs[1]);
            else if (strs.Length == 3)
                Singleton<DataManager>.Instance.PlayerData.var.EqualTo(strs[2]);
        }
        else if (!Singleton<DataManager>.Instance.PlayerData.var.Logic(line))
        {
            script.SearchTarget("END", "ELSE");
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"<if {line}>";
    }
}
