using System.Collections;
using System.Collections.Generic;

public abstract class OrderClip : Order
{
    /// <summary>
    /// Meaning differs by subclass: BGM uses two values, SE one or two.
    /// </summary>
    public int[] Int { get; set; }

    public string clipName { get; set; }

    public OrderClip(string fullLine) : base(fullLine)
    {
    }

    public override IEnumerator Resume()
    {
        Messager.Broadcast("PlayAudio", this);
        yield return null;
    }
}
