using System.Collections;
using UnityEngine;

public class OrderDelay : Order
{
    public override Line type => Line.Delay;

    private string str;

    public OrderDelay(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // Splits after the command word at "y", a space, "待" or a colon, so "Delay 2" and "等待:2"
        // both give "2".
        char[] c = { 'y', ' ', '待', ':', '：' };

        str = Tools.Split(fullLine, c, 2)[1].Trim(Order.splitChars);
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        float timer = 0;
        // A number waits that many seconds; a logic expression waits until it becomes true;
        // anything else is evaluated as a math expression for seconds.
        if (float.TryParse(str, out timer) == false)
        {
            if (userVar.IsLogic(userVar.Trim(str)))
            {
                // A closing coroutine also ends the conditional wait, so this order does not block
                // after the parallel script is closed.
                yield return new WaitUntil(() => Singleton<DataManager>.Instance.PlayerData.var.Logic(str) || script.closeCoroutine);
                yield break;
            }
            else
            {
                timer = Singleton<DataManager>.Instance.PlayerData.var.Math(userVar.Trim(str));
            }
        }

        while (timer > 0)
        {
            if (script.closeCoroutine)
                yield break;

            timer -= Time.deltaTime;

            // Skip ends the wait only after the timer is decreased.
            if (Global.skip)
                yield break;

            yield return null;
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"[Delay {str}]";
    }
}
