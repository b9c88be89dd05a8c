using System.Collections;

public class OrderActorSet : Order
{
    public override Line type => Line.ActorSet;

    public float time;

    public int pos;

    public string[] Strs;

    public string name;

    public OrderActorSet(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // Keyword commands keep their fields raw in Strs; only name is parsed here.
        if (fullLine.Contains("登场") || fullLine.Contains("退场")
            || fullLine.Contains("pose") || fullLine.Contains("镜像")
            || fullLine.Contains("层次") || fullLine.Contains("表情")
            || fullLine.Contains("动作"))
        {
            Strs = fullLine.Split('|', ':');
            this.name = Strs[0].Trim();
        }
        else if (fullLine.Contains("位置"))
        {
            Strs = fullLine.Split('|', ':');

            this.name = Strs[0].Trim();
            // Position form "name|位置|n": n must be an integer.
            this.pos = int.Parse(Strs[2]);
        }
        else if (fullLine.Contains("移动") || fullLine.Contains("MoveTo"))
        {
            Strs = fullLine.Split(Order.splitChars, System.StringSplitOptions.RemoveEmptyEntries);

            this.name = Strs[0].Trim();
            // Moves default to 0.5 s; Strs[2] is the target position and Strs[3] an optional time.
            this.time = 0.5f;

            if (Strs.Length >= 4)
                this.time = float.Parse(Strs[3]);

            this.pos = int.Parse(Strs[2]);
        }
        else if (fullLine.Contains("坐标"))
        {
            Strs = fullLine.Split(Order.splitChars, System.StringSplitOptions.RemoveEmptyEntries);

            this.name = Strs[0].Trim();
        }
    }

    public override IEnumerator Resume()
    {
        Messager.Broadcast<OrderActorSet>("ActorSet", this);
        yield return null;
    }

    public override string ToString()
    {
        // A line that matched no keyword leaves Strs null, so this throws.
        if (this.Strs[1] == "移动" || this.Strs[1] == "MoveTo")
        {
            return $"[{name}|MoveTo|{pos}|{time}]";
        }
        else
        {
            // Writes the trimmed name back into Strs before joining.
            Strs[0] = name;
            //表情坐标
            //[expression1|pos(-500)]
            string sum = "[";
            foreach (string item in Strs)
            {
                sum += item + "|";
            }
            return sum.TrimEnd('|') + "]";
        }
    }

    /// <summary>
    ///出场关键字
    /// </summary>
    public static string[] keys = { "登场", "退场", "pose", "镜像", "层次", "位置", "表情", "动作", "移动", "MoveTo", "坐标" };
}
