using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderCoroutine : Order
{
    public override Line type => Line.Coroutine;

    private bool open;

    public OrderCoroutine(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        open = fullLine.Contains("开") || fullLine.Contains("新");
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        if (open)
        {
            // Player control is turned off until a closing coroutine order turns it back on.
            Global.control = false;
            script.closeCoroutine = false;

            List<Order> coroutineOrders = new List<Order>();

            // Copies orders up to the next closing coroutine order into a separate script that
            // runs in parallel; a missing close runs past the list end and throws.
            while (true)
            {
                script.index++;

                if (script.Order[script.index].type == Line.Coroutine
                    && !(script.Order[script.index] as OrderCoroutine).open)
                    break;

                coroutineOrders.Add(script.Order[script.index]);
            }

            TextScript coroutine = new TextScript(coroutineOrders);
            coroutine.title = script.title;

            // Runs on the Director so it is not tied to this script's coroutine; the main script
            // continues from the closing order.
            MonoSingleton<Director>.Instance.StartCoroutine(coroutine.mRun(0));
        }
        else
        {
            Global.control = true;
            // The broadcast lets the parallel script stop; delays check closeCoroutine for this.
            Messager.Broadcast("CloseCoroutine");
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        if (!open)
            return "【关闭协程】";
        else
            return "【开启协程】";
    }
}
