using System.Collections;
using System.Collections.Generic;

public class OrderImage : Order
{
    public override Line type => Line.Image;

    public float[] Float;
    public int depth;
    public string imageName;

    /// <summary>
    /// Expected format "Image|depth|a,b,c,d,e|name"; the name is optional but exactly five floats
    /// are required, or parsing throws.
    /// </summary>
    public OrderImage(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        string[] strings = fullLine.Split('|');

        this.imageName = strings.Length >= 4 ? strings[3] : string.Empty;
        this.depth = int.Parse(strings[1]);

        string[] floats = strings[2].Split(',');
        Float = new float[] {float.Parse(floats[0]),
                            float.Parse(floats[1]), float.Parse(floats[2]),
                            float.Parse(floats[3]),float.Parse(floats[4])};
    }

    public override IEnumerator Resume()
    {
        yield return ImageSystem.instance.LoadImage(imageName);
        Messager.Broadcast("Image", this);
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append('[');
        sb.Append("Image|");
        sb.Append(this.depth.ToString());
        sb.Append('|');

        foreach (var item in Float)
        {
            sb.Append(item.ToString());
            sb.Append(',');
        }

        // Drops the trailing comma left by the loop.
        sb.Remove(sb.Length - 1, 1);

        if (!string.IsNullOrEmpty(this.imageName))
        {
            sb.Append('|');
            sb.Append(imageName);
        }

        sb.Append(']');

        return sb.ToString();
    }
}
