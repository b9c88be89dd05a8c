using System.Collections;
using System.Collections.Generic;

public abstract class OrderSelectable : Order
{
    public bool waitSelect;

    public TextScript script;

    public OrderSelectable(string fullLine) : base(fullLine)
    {

    }

    /// <summary>
    /// Only starts waiting; subclasses decide how long to block on waitSelect.
    /// </summary>
    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        this.waitSelect = true;
        this.script = script;

        Messager.AddListener<string>("Select", Select);
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public void Select(string target)
    {
        // Unsubscribes first so one selection is handled only once.
        Messager.RemoveListener<string>("Select", Select);

        Messager.Broadcast("Selected");

        // Jumps to the chosen target, or to END if it is not found.
        this.script.SearchTarget(target.Trim(), "END");

        this.waitSelect = false;
    }
}
