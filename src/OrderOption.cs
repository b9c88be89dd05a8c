using System.Collections;
using UnityEngine;

public class OrderOption : OrderSelectable
{
    public override Line type => Line.Options;

    private string options;

    public OrderOption(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        options = fullLine.Split('：', ':')[1].Trim();
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        Messager.Broadcast("SetOptions", options);

        // The timeout is one second plus two per option, e.g. three options give 7 seconds.
        float timer = 1 + options.Split('|').Length * 2;

        while (timer > 0 && waitSelect)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Each click halves the remaining time.
                timer *= 0.5f;
            }

            yield return null;

            // Returns before broadcasting "NONE" once a selection has arrived during the frame.
            if (!waitSelect)
                yield break;

            timer = TextScript.pause ? timer : timer - Time.deltaTime;

        }
        // On timeout, "NONE" is sent as the selection so the script jumps to the NONE target.
        Messager.Broadcast("Select", "NONE");
    }

    public override string ToString()
    {
        return $"<Options:{options}>";
    }
}
