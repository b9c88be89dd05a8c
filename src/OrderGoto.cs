using System.Collections;

public class OrderGoto : Order
{
    public override Line type => Line.Goto;

    public string[] Strs;

    private string line;

    public OrderGoto(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        // Without a colon, line stays null and Excute and ToString would fail on it.
        if (fullLine.Split(':', '：').Length < 2)
            return;

        line = fullLine.Split(':', '：')[1].TrimEnd(Order.EndMarks).Trim();

        // Conditional form "cond?tagA|tagB": Strs is [cond, tagA] or [cond, tagA, tagB].
        if (line.Contains("?") || line.Contains("？"))
        {
            string[] strings = line.Split('?', '？');

            System.Collections.Generic.List<string> sList = new System.Collections.Generic.List<string>();

            sList.Add(strings[0]);

            if (strings[1].Contains("|"))
            {
                string[] strs = strings[1].Split('|');

                sList.Add(strs[0]);
                sList.Add(strs[1]);
            }
            else
            {
                sList.Add(strings[1]);
            }

            this.Strs = sList.ToArray();
        }
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // A known tag name is tried first, so a tag spelled like a condition is jumped to
        // directly.
        if (Singleton<DataManager>.Instance.storyData.tagDic.ContainsKey(this.line))
        {
            script.GotoTag(this.line);
            yield break;
        }

        if (Strs != null && Strs.Length > 1)
        {
            if (Singleton<DataManager>.Instance.PlayerData.var.Logic(Strs[0]))
                script.GotoTag(Strs[1]);
            else
            {
                // With no else tag, a false condition falls through to the next order.
                if (Strs.Length >= 3)
                    script.GotoTag(Strs[2]);
            }
        }
        else
        {
            // Otherwise the text is searched for as a target within this script.
            script.SearchTarget(this.line);
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        if (line.Contains("?") || line.Contains("？"))
        {
            if (Strs.Length == 2)
                return $"[Goto:{Strs[0]}?{Strs[1]}]";
            else
                return $"[Goto:{Strs[0]}?{Strs[1]}|{Strs[2]}]";
        }
        else
            return $"[Goto:{line}]";
    }
}
