using System.Linq;

/// <summary>
/// 音效播放
/// </summary>
public class OrderSE : OrderClip
{
    public string[] Strs;

    public override Line type => Line.SoundEffect;

    public OrderSE(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        this.Int = new int[1] { 60 };

        // Keeps only the text after the first colon, so the "SE:" prefix is optional.
        if (fullLine.Contains(':') || fullLine.Contains('：'))
            fullLine = fullLine.Split(':', '：')[1];

        this.Strs = fullLine.Split('|');

        if (fullLine.Contains("淡出") || fullLine.Contains("fade"))
        {
            this.clipName = "fade";
            return;
        }
        else if (fullLine.Contains("停止") || fullLine.Contains("stop"))
        {
            this.clipName = "stop";
            return;
        }

        this.clipName = Strs[0];

        if (fullLine.Contains('|'))
        {
            // A numeric second field replaces Int with two values, the second defaulting to 0 (play
            // once); a non-number keeps the default 60, and a numeric third field sets the second.
            if (int.TryParse(Strs[1], out int volume))
                Int = new int[2] { volume, 0 };

            if (Strs.Length >= 3 && int.TryParse(Strs[2], out int duration))
                this.Int = new int[2] { Int[0], duration };
        }
    }

    public override string ToString()
    {
        if (this.Int == null || Int.Length == 0)
            return $"[SE:{this.clipName}]";
        else if (this.Int.Length == 1)
            return $"[SE:{clipName}|{Int[0]}]";
        else
            return $"[SE:{clipName}|{Int[0]}|{Int[1]}]";
    }
}
