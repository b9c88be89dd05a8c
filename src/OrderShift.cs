using System.Collections;
using UnityEngine;

public class OrderShift : Order
{
    public override Line type => Line.ShiftStage;

    private bool waitShift;

    public float[] Float;

    /// <summary>
    /// 0 场景图片 1转场图片 2转场类型 3Float
    /// </summary>
    public string[] Strs;

    public OrderShift(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        string type = "null";

        // A "地点" line defaults to a fade-out transition unless a third field names the type.
        if (fullLine.Contains("地点"))
            type = "淡出";

        string[] subs = fullLine.Split(Order.splitChars, System.StringSplitOptions.RemoveEmptyEntries);
        if (subs.Length > 2)
            type = subs[2];

        if (subs.Length >= 2)
        {
            // Strs[0] is the command word, Strs[1] the scene image and Strs[2] the transition
            // type.
            Strs = new string[3] { subs[0], subs[1], type };
        }

        if (subs.Length > 3)
        {
            Strs = new string[4] { subs[0], subs[1], type, subs[3] };
            
            string[] values = subs[3].Split(',', '，');
            // An optional fourth field is kept raw in Strs[3]; only three or more comma values
            // fill Float.
            if (values.Length >= 3)
                Float = new float[3] { float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]) };
        }
        else
            Float = null;
    }

    public override IEnumerator Resume()
    {
        // The image is loaded before broadcasting so the stage swap can use it at once.
        yield return ImageSystem.instance.LoadImage(Strs[1]);
        // Subscribes before broadcasting so a same-frame "ShiftFinish" is still caught.
        Messager.AddListener("ShiftFinish", ShiftFinish);
        waitShift = true;

        Messager.Broadcast<OrderShift>("ShiftStage", this);
        while (waitShift)
        {
            yield return null;
        }
        Messager.RemoveListener("ShiftFinish", ShiftFinish);

        // A fixed 0.4 s pause follows each transition.
        yield return new WaitForSeconds(0.4f);
    }

    public void ShiftFinish()
    {
        waitShift = false;
    }

    public override string ToString()
    {
        // The "遮罩" default is used only when Strs has fewer than three entries.
        string type = "遮罩";
        if (Strs.Length >= 3)
            type = Strs[2];

        if (Float == null || Float.Length == 0)
        {
            if (Strs.Length > 3)
                return $"【转场|{Strs[1]}|{type}|{Strs[3]}】";
            else
                return $"【转场|{Strs[1]}|{type}】";
        }
        else
            return $"【转场|{Strs[1]}|{type}|{Float[0]},{Float[1]},{Float[2]}】";
    }
}
