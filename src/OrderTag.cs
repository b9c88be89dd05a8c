using System.Collections;
using UnityEngine;

/// <summary>
/// A named place in a script, "[Tag:name]" or "【标签：name】". StoryData lists every tag with its
/// script and index, so Goto reaches it from any script; running it does nothing.
/// </summary>
public class OrderTag : Order
{
    public override Line type => Line.Tag;

    public string tag;

    public OrderTag(string fullLine) : base(fullLine)
    {
        tag = Order.Body(fullLine);
    }

    public override string ToString()
    {
        return $"[Tag:{tag}]";
    }
}
