using System.Collections;
using System.Collections.Generic;

public class OrderTask : OrderMessage
{
    public override Line type => Line.Task;
    private bool end;

    public OrderTask(string fullLine) : base(fullLine) { }

    public override IEnumerator Excute(TextScript script)
    {
        end = false;
        // Subscribes before the base message is broadcast so a "TaskEnds" raised in response is
        // not missed.
        Messager.AddListener("TaskEnds", TaskEnds);

        yield return base.Excute(script);
        yield return new UnityEngine.WaitUntil(() => end);
    }

    private void TaskEnds()
    {
        end = true;
        Messager.RemoveListener("TaskEnds", TaskEnds);
    }

    /// <summary>
    /// Writes back the raw line it was parsed from.
    /// </summary>
    public override string ToString() => this.order;
}
