public class OrderBGM : OrderClip
{
    public override Line type => Line.Music;

    /// <summary>
    /// Accepts the three command words followed by a full-width colon, ASCII colon, space or bar.
    /// </summary>
    public static bool IsMusic(string line)
    {
        line = line.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        if (line.StartsWith("音乐：") || line.StartsWith("音乐:") || line.StartsWith("音乐 ") || line.StartsWith("音乐|"))
        {
            return true;
        }
        else if (line.StartsWith("BGM：") || line.StartsWith("BGM:") || line.StartsWith("BGM ") || line.StartsWith("BGM|"))
        {
            return true;
        }
        else if (line.StartsWith("Music：") || line.StartsWith("Music:") || line.StartsWith("Music ") || line.StartsWith("Music|"))
        {
            return true;
        }
        return false;
    }

    public OrderBGM(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // Defaults: Int[0] = 60, Int[1] = 1, unless given in the line.
        this.Int = new int[2] { 60, 1 };

        // The command word may be followed by a space, as IsMusic accepts; the fields after it are
        // split by colons and bars only.
        int sep = fullLine.IndexOfAny(Order.splitChars);
        var strs = (sep < 0 ? fullLine : fullLine.Remove(sep) + "|" + fullLine.Substring(sep + 1)).Split(':', '|', '：');

        // "fade" and "stop" are stored as clip names, so a clip whose name contains these words
        // cannot be played.
        if (fullLine.Contains("淡出") || fullLine.Contains("fade"))
        {
            this.clipName = "fade";
        }
        else if (fullLine.Contains("停止") || fullLine.Contains("stop"))
        {
            this.clipName = "stop";
        }
        else
        {
            // A bare command word leaves clipName null.
            if (strs.Length <= 1)
                return;

            this.clipName = strs[1];

            if (strs.Length >= 3)
                this.Int[0] = int.Parse(strs[2]);

            if (strs.Length >= 4)
            {
                this.Int[1] = int.Parse(strs[3]);
            }
        }
    }

    public override string ToString()
    {
        if (this.clipName == "fade")
            return $"[BGM：淡出]";
        else if (this.clipName == "stop")
            return $"[BGM：停止]";

        return $"[BGM:{this.clipName}|{Int[0]}|{Int[1]}]";
    }
}
