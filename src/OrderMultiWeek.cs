using System.Collections;
using System.Collections.Generic;

public class OrderMultiWeek : Order
{
    public override Line type => Line.MultiWeek;

    string line;

    public OrderMultiWeek(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        line = fullLine.Split(new char[] { ':', '：', ' ' }, 2, System.StringSplitOptions.RemoveEmptyEntries)[1];
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        // Works on global user data kept across playthroughs rather than per-save player data.
        if (userVar.IsLogic(line))
        {
            if (!PlayerData.GlobleData.userData.Logic(line))
                script.SearchTarget(new string[] { "END", "ELSE" });
        }
        else
        {
            if (line.Contains("="))
            {
                PlayerData.GlobleData.userData.EqualTo(line);
            }
            else
            {
                if (!PlayerData.GlobleData.userData.Contains(line))
                {
                    // A bare name creates the variable with 0, but never overwrites an existing
                    // value.
                    PlayerData.GlobleData.userData[line] = 0;
                }
            }
        }
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return $"[MultiWeek {line}]";
    }
}
