using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 剧情选项
/// </summary>
public class OrderRandom : Order
{
    /// <summary>
    /// 0上限以及随机数
    /// </summary>
    public int[] Int;

    public override Line type => Line.Random;

    public OrderRandom(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        if (fullLine.Contains("以上") || fullLine.Contains("AboveRandom"))
        {
            // Int[0] is 1 only for the "above" form, which ToString writes back as
            // "[AboveRandom]".
            Int = new int[] { 1 };
        }
        else
            Int = new int[1];
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // Scans forward to the next Random order; the orders in between are the candidates. Without
        // one, end is the list's end and the candidates run to it.
        int end = script.index;
        int start = end + 1;

        while (++end < script.Order.Count)
        {
            if (script.Order[end].type == Line.Random)
                break;
        }

        // Range(int,int) excludes its upper bound, so r is in [start, end) and never picks the
        // closing Random order.
        int r = UnityEngine.Random.Range(start, end);

        if (r < end)
            yield return script.Order[r].Excute(script);

        // Jumps to the closing Random so the other candidates are not run in turn, unless the
        // picked order has already moved index past it.
        if (script.index < end)
            script.index = end;
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        if (Int[0] != 0)
            return "[AboveRandom]";
        else
            return "[Random]";
    }
}
