using System.Collections;

public class OrderKeyword : Order
{
    public override Line type => Line.KeyWord;

    string str;

    public OrderKeyword(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // BREAK is tested first, so a line containing both words counts as BREAK.
        if (fullLine.ToUpper().Contains("BREAK"))
        {
            str = "BREAK";
        }
        else if (fullLine.ToUpper().Contains("RETURN"))
        {
            str = "RETURN";
        }
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        if (str == "BREAK")
        {
            script.SearchTarget("END");
        }

        if (str == "RETURN")
        {
            // Scans back to the nearest BEGIN; when none exists index is unchanged.
            for (int i = script.index; i >= 0; i--)
            {
                if (script.Order[i].type == Line.Target && ((script.Order[i] as OrderTarget).target == "BEGIN"))
                {
                    // Only the main routine records the restart point as the saved progress.
                    if (script.mainRoutine)
                    {
                        Process e = new Process
                        {
                            title = script.title,
                            index = i
                        };
                        Singleton<DataManager>.Instance.PlayerData.process = e;
                    }

                    script.index = i;
                    break;
                }
            }
        }

        if (str != "BREAK" && str != "RETURN")
        {
            // Any other keyword, including null, is broadcast as an event name.
            Messager.Broadcast(str);
        }

        yield return null;
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"<{str}>";
    }
}
