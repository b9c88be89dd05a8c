using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderPrint : Order
{
    public override Line type => Line.Print;

    /// <summary>
    /// 表情
    /// </summary>
    public string[] faceExp;

    /// <summary>
    /// 发话内容
    /// </summary>
    public string[] contents;

    public string content;

    public string fileName = "";

    public string name = "";

    private bool waitText;

    /// <summary>
    /// The TextLabel that shows this line: the main one, or "topText" for a parallel script.
    /// </summary>
    private string label;

    public OrderPrint(string fullLine) : base(fullLine)
    {
        // Splits on both the full-width and ASCII colon; a line with no colon is narration with an
        // empty name, and a third field names the line's voice file.
        var Strs = fullLine.Split('：', ':');
        if (Strs.Length > 1)
        {
            name = Strs[0];
            content = Strs[1];
            if (Strs.Length > 2)
                fileName = Strs[2];
        }
        else
        {
            content = Strs[0];
        }
        contents = new[] { content };
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // The flag is set before listening and broadcasting, so a "TextEnds" raised during the
        // broadcast still ends the wait.
        waitText = true;
        label = script.mainRoutine ? "mainText" : "topText";
        Messager.AddListener("TextEnds", Continue);
        Messager.AddListener<string>("TextEnds", Continue);
        Messager.AddListener("SkipStory", Continue);
        Messager.Broadcast("ShowText", this);
        Messager.Broadcast("ShowText", label, this);

        // Global.skip also ends the wait, so skipping never waits for the text display.
        while (waitText && !Global.skip)
            yield return null;

        // Listeners are removed after every wait so later text events do not reach this finished
        // order.
        Messager.RemoveListener("TextEnds", Continue);
        Messager.RemoveListener<string>("TextEnds", Continue);
        Messager.RemoveListener("SkipStory", Continue);

        // Even after the text ends, the script stays here while TextScript.pause is set.
        yield return new WaitWhile(() => TextScript.pause);
        
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public void Continue() => waitText = false;

    /// <summary>
    /// A TextLabel's end counts only for the label this line was sent to.
    /// </summary>
    public void Continue(string labelName)
    {
        if (labelName == label) waitText = false;
    }
}
