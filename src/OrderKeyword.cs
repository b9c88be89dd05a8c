using System.Collections;

public class OrderKeyword : Order
{
    public override Line type => Line.KeyWord;

    string keyword;

    public OrderKeyword(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // BREAK is tested first, so a line containing both words counts as BREAK.
        if (fullLine.ToUpper().Contains("BREAK"))
        {
            keyword = "BREAK";
        }
        else if (fullLine.ToUpper().Contains("RETURN"))
        {
            keyword = "RETURN";
        }
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        if (keyword == "BREAK")
        {
            script.SearchTarget("END");
        }

        if (keyword == "RETURN")
        {
            // Scans back to the nearest BEGIN; when none exists index is unchanged.
            for (int i = script.index; i >= 0; i--)
            {
                if (script.Order[i].type == Line.Target && ((script.Order[i] as OrderTarget).target == "BEGIN"))
                {
                    // Only the main routine records the restart point as the saved progress.
                    if (script.mainRoutine)
                    {
                        Singleton<DataManager>.Instance.PlayerData.process = new Process
                        {
                            title = script.title,
                            index = i
                        };
                    }

                    script.index = i;
                    break;
                }
            }
        }

        if (keyword != "BREAK" && keyword != "RETURN")
        {
            // Any other keyword, including null, is broadcast as an event name.
            Messager.Broadcast(keyword);
        }

        yield return null;
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"<{keyword}>";
    }
}
