using System.Collections;
using System.Collections.Generic;

public class OrderTrigger : OrderSelectable
{
    public override Line type => Line.Triggers;

    public OrderTrigger(string fullLine) : base(fullLine)
    {

    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);
        // Blocks until some "Select" event arrives, with no timeout.
        while (waitSelect)
            yield return null;
    }
    public override string ToString()
    {
        return $"<Trigger>";
    }
}
