using System.Collections;
using System.Collections.Generic;

public class OrderCover : Order
{
    public override Line type => Line.Cover;

    ///转场类型
    public TweenType tweenType = TweenType.None;

    public OrderCover(string fullLine) : base(fullLine)
    {
        fullLine = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();

        // Clock and flash-back require an exact match; the other types are found by substring.
        if (fullLine == "时钟")
            tweenType = TweenType.Clock;
        else if (fullLine.Contains("眨眼") || fullLine.Contains("Blink"))
            tweenType = TweenType.Blink;
        else if (fullLine.Contains("幕布") || fullLine.Contains("Curtain"))
        {
            // Tested inside the curtain branch because "撤幕布" and "CurtainOff" also contain the
            // plain curtain word.
            if (fullLine.Contains("撤") || fullLine.Contains("CurtainOff"))
                tweenType = TweenType.FadeOut;
            else
                tweenType = TweenType.FadeIn;
        }
        else if (fullLine == "闭眼" || fullLine == "EyeClose")
            tweenType = TweenType.Close;
        else if (fullLine.Contains("睁眼") || fullLine.Contains("EyeOpen"))
            tweenType = TweenType.Open;
        else if (fullLine == "闪回")
            tweenType = TweenType.FlashBack;
    }

    public override IEnumerator Resume()
    {
        Messager.Broadcast("DoTweenCoverAnim", tweenType);
        yield return null;
    }

    public override string ToString()
    {
        switch (this.tweenType)
        {
            case TweenType.Clock:
                return "【时钟】";
            case TweenType.Blink:
                return "[Blink]";
            case TweenType.Close:
                return "[EyeClose]";
            case TweenType.Open:
                return "[EyeOpen]";
            case TweenType.FadeIn:
                return "[Curtain]";
            case TweenType.FadeOut:
                return "[CurtainOff]";
            case TweenType.FlashBack:
                return "[闪回]";
            // Any unmatched type, including None, is written back as a flash-back.
            default:
                return "[闪回]";
        }
    }

    /// <summary>
    ///覆盖操作关键字
    /// </summary>
    public static string[] keys = { "时钟", "眨眼", "Blink", "幕布", "撤幕布", "Curtain", "CurtainOff", "闭眼", "EyeClose", "反向", "睁眼", "EyeOpen", "闪回" };
}
