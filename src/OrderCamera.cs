using System.Collections.Generic;
using System.Collections;

public class OrderCamera : Order
{
    public override Line type => Line.Camara;

    public Type camType;

    public float[] Float;
    
    public string[] Strs;

    public OrderCamera(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        Strs = fullLine.Split(Order.splitChars, System.StringSplitOptions.RemoveEmptyEntries);

        // Strs[1] is the mode word; a move takes its target in Strs[2] and an optional duration in
        // Strs[3], defaulting to 1.
        if (Strs[1] == "移动")
        {
            if (Strs.Length > 3)
                Float = new float[1] { float.Parse(Strs[3].Trim()) };
            else
                Float = new float[1] { 1f };

            camType = Type.Move;
        }
        else if (Strs[1] == "位置")
        {
            camType = Type.Position;
        }
        else if (Strs[1] == "固定")
        {
            camType = Type.Freeze;
        }
        else if (Strs[1] == "自由")
        {
            camType = Type.Free;
        }
        else if (Strs[1].Contains("路点"))
        {
            camType = Type.Rotine;
        }
        else if (Strs[1].Contains("震动") || Strs[1].Contains("振动"))
        {
            camType = Type.Shake;
        }
        else if (Strs[1].Contains("推搡"))
        {
            camType = Type.Pushed;
        }
    }

    public override IEnumerator Resume()
    {
        Messager.Broadcast("CameraSet", this);
        yield return null;
    }

    public override string ToString()
    {
        switch (this.camType)
        {
            case Type.Move:
                return $"[Camera|移动|{Strs[2]}|{Float[0]}]";
            case Type.Position:
                return $"[Camera|位置|{Strs[2]}]";
            case Type.Rotine:
                return $"[Camera|路点|{Strs[2]}]";
            default:
                // CamOptions is indexed by the enum value, so its order has to match Type.
                return $"[Camera|{CamOptions[(int)camType]}]";
        }
    }

    /// <summary>
    /// Keeps the same order as Type: index 0 is Move through 6 Pushed.
    /// </summary>
    public static string[] CamOptions = { "移动", "位置", "固定", "自由", "路点", "震动", "推搡" };

    public enum Type
    {
        Move = 0,
        Position = 1,
        Freeze = 2,
        Free = 3,
        Rotine = 4,
        Shake = 5,
        Pushed = 6,
    }
}
