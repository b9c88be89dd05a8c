using System.Collections;

public class OrderGoto : Order
{
    public override Line type => Line.Goto;

    public string[] Strs;

    private string target;

    public OrderGoto(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        // Without a colon, target stays null and Excute and ToString would fail on it.
        if (fullLine.Split(':', '：').Length < 2)
            return;

        target = fullLine.Split(':', '：')[1].TrimEnd(Order.EndMarks).Trim();

        // Conditional form "cond?tagA|tagB": Strs is [cond, tagA] or [cond, tagA, tagB].
        if (target.Contains("?") || target.Contains("？"))
        {
            string[] parts = target.Split('?', '？');

            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            list.Add(parts[0]);

            if (parts[1].Contains("|"))
            {
                string[] tags = parts[1].Split('|');

                list.Add(tags[0]);
                list.Add(tags[1]);
            }
            else
            {
                list.Add(parts[1]);
            }

            this.Strs = list.ToArray();
        }
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // A known tag name is tried first, so a tag spelled like a condition is jumped to
        // directly.
        if (Singleton<DataManager>.Instance.storyData.tagDic.ContainsKey(this.target))
        {
            script.GotoTag(this.target);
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
            script.SearchTarget(this.target);
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        if (target.Contains("?") || target.Contains("？"))
        {
            if (Strs.Length == 2)
                return $"[Goto:{Strs[0]}?{Strs[1]}]";
            else
                return $"[Goto:{Strs[0]}?{Strs[1]}|{Strs[2]}]";
        }
        else
            return $"[Goto:{target}]";
    }
}
