using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Kinds of script orders; an order tells its kind through type.
/// </summary>
public enum Line
{
    Print,
    ActorSet,
    Move,
    Music,
    SoundEffect,
    Call,
    Camara,
    Coroutine,
    Cover,
    Date,
    Daytime,
    Delay,
    Goto,
    Image,
    KeyWord,
    Logic,
    Math,
    Message,
    Task,
    MultiWeek,
    Options,
    Triggers,
    QQ,
    Random,
    ShiftStage,
    Tag,
    Target,
    Var,
}

/// <summary>
/// One line of a story script. Excute runs it in a script; Resume redoes its effect on the scene
/// (also when a save is replayed); ToString writes it back as a line Factory reads.
/// </summary>
public abstract class Order
{
    /// <summary>
    /// Opening brackets of an order line; a line starting with none of them is text.
    /// </summary>
    public static char[] marks = { '[', '【', '<' };

    public static char[] EndMarks = { ']', '】', '>' };

    /// <summary>
    /// Separators between the command word and its fields.
    /// </summary>
    public static char[] splitChars = { '|', ':', '：', ' ' };

    /// <summary>
    /// The raw line the order was made from.
    /// </summary>
    public string order;

    public abstract Line type { get; }

    public Order(string fullLine)
    {
        order = fullLine;
    }

    public virtual IEnumerator Excute(TextScript script)
    {
        yield return Resume();
    }

    public virtual IEnumerator Resume()
    {
        yield return null;
    }

    public override string ToString()
    {
        return order;
    }

    /// <summary>
    /// Makes the order of a script line: plain text is a print, a bracketed line is chosen by its
    /// command word, "[name|key|...]" with an actor key is an actor order, and any other bracketed
    /// line is a target label.
    /// </summary>
    public static Order Factory(string line)
    {
        string str = (line ?? string.Empty).Trim();
        if (str.Length == 0 || Array.IndexOf(marks, str[0]) < 0)
            return new OrderPrint(str);

        string body = str.TrimStart(marks).TrimEnd(EndMarks).Trim();
        string[] parts = body.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
        string head = parts.Length > 0 ? parts[0].Trim() : string.Empty;

        if (Is(head, "BGM", "音乐", "Music")) return new OrderBGM(str);
        if (Is(head, "SE", "音效")) return new OrderSE(str);
        if (Is(head, "Call", "调用")) return new OrderCall(str);
        if (Is(head, "Camera", "镜头")) return new OrderCamera(str);
        if (Is(head, "Date", "日期", "Time", "时间", "Daytime", "时段")) return new OrderDate(str);
        if (Is(head, "Goto", "跳转")) return new OrderGoto(str);
        if (Is(head, "Image", "图片")) return new OrderImage(str);
        if (Is(head, "BREAK", "RETURN")) return new OrderKeyword(str);
        if (Is(head, "if", "如果")) return new OrderLogic(str);
        if (Is(head, "Math", "计算")) return new OrderMath(str);
        if (Is(head, "Task", "任务")) return new OrderTask(str);
        if (Is(head, "Message", "消息")) return new OrderMessage(str);
        if (Is(head, "QQ", "Msg")) return new OrderMsg(str);
        if (Is(head, "MultiWeek", "多周目")) return new OrderMultiWeek(str);
        if (Is(head, "Options", "Option", "选项")) return new OrderOption(str);
        if (Is(head, "Random", "AboveRandom", "随机", "以上随机")) return new OrderRandom(str);
        if (Is(head, "转场", "地点", "Shift", "ShiftStage")) return new OrderShift(str);
        if (Is(head, "Trigger", "触发")) return new OrderTrigger(str);
        if (Is(head, "Tag", "标签")) return new OrderTag(str);
        if (Is(head, "Var", "变量")) return new OrderVar(str);
        if (body.StartsWith("Delay", StringComparison.OrdinalIgnoreCase) || body.StartsWith("等待"))
            return new OrderDelay(str);
        if (body.Contains("协程")) return new OrderCoroutine(str);
        if (Array.IndexOf(OrderCover.keys, head) >= 0) return new OrderCover(str);
        if (parts.Length > 1 && Array.IndexOf(OrderActorSet.keys, parts[1].Trim()) >= 0)
            return new OrderActorSet(str);

        return new OrderTarget(str);
    }

    /// <summary>
    /// Whether the command word is one of the words, English ones in any case.
    /// </summary>
    static bool Is(string head, params string[] words)
    {
        foreach (var word in words)
        {
            if (string.Equals(head, word, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The text after the command word, or empty when there is none.
    /// </summary>
    protected static string Body(string fullLine)
    {
        if (string.IsNullOrEmpty(fullLine)) return string.Empty;
        fullLine = fullLine.Trim().TrimStart(marks).TrimEnd(EndMarks).Trim();
        string[] strs = fullLine.Split(splitChars, 2, StringSplitOptions.RemoveEmptyEntries);
        return strs.Length > 1 ? strs[1].TrimStart(splitChars).Trim() : string.Empty;
    }
}
