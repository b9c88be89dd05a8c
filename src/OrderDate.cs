using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Date, clock or time of day of the scene. "[Date|month|day|hour|minute]" sets the date and clock,
/// "[Time|hour|minute]" the clock only; the last two numbers are always hour and minute.
/// "[Daytime|night]" (or "[时段|晚上]", "[时间|晚上]") sets the time of day and broadcasts SetDaytime.
/// </summary>
public class OrderDate : Order
{
    public override Line type => isDaytime ? Line.Daytime : Line.Date;

    /// <summary>
    /// The numbers of a date or clock order; empty for a time of day or an empty line.
    /// </summary>
    public int[] Int = new int[0];

    public Daytime daytime;

    private bool isDaytime;

    /// <summary>
    /// Chinese words for the times of day; English ones are the enum names.
    /// </summary>
    static readonly Dictionary<string, Daytime> daytimeWords = new Dictionary<string, Daytime>
    {
        { "早上", Daytime.morning },
        { "白天", Daytime.daytime },
        { "傍晚", Daytime.evening },
        { "晚上", Daytime.night },
        { "全天", Daytime.alltime },
    };

    /// <summary>
    /// Takes null or an empty line too (a scene with no date yet), which gives no numbers.
    /// </summary>
    public OrderDate(string fullLine) : base(fullLine)
    {
        if (string.IsNullOrEmpty(fullLine))
            return;

        fullLine = fullLine.Trim().TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim();
        string[] strs = fullLine.Split(Order.splitChars, System.StringSplitOptions.RemoveEmptyEntries);

        // A time-of-day word after any of the command words makes a time-of-day order.
        if (strs.Length > 1 && TryDaytime(strs[1], out daytime))
        {
            isDaytime = true;
            return;
        }
        if (strs.Length > 0 && (strs[0].ToLower() == "daytime" || strs[0] == "时段"))
        {
            isDaytime = true;
            return;
        }

        Int = new int[Mathf.Max(strs.Length - 1, 0)];
        for (int i = 0; i < Int.Length; i++)
            Int[i] = Tools.ToInt(strs[i + 1]);
    }

    static bool TryDaytime(string word, out Daytime value)
    {
        if (daytimeWords.TryGetValue(word, out value))
            return true;
        return !int.TryParse(word, out _) && System.Enum.TryParse(word, true, out value);
    }

    /// <summary>
    /// Puts the value into the scene data and tells the scene.
    /// </summary>
    public override IEnumerator Resume()
    {
        if (isDaytime)
        {
            Singleton<DataManager>.Instance.PlayerData.SceneData.now = daytime;
            Messager.Broadcast<Daytime>("SetDaytime", daytime);
        }
        else
        {
            if (Int.Length >= 2)
            {
                Singleton<DataManager>.Instance.PlayerData.SceneData.hour = Int[Int.Length - 2];
                Singleton<DataManager>.Instance.PlayerData.SceneData.minute = Int[Int.Length - 1];
            }
            Messager.Broadcast<OrderDate>("SetDate", this);
        }
        yield return null;
    }

    public override string ToString()
    {
        if (isDaytime)
            return $"[Daytime|{daytime}]";
        return Int.Length > 0 ? $"[Date|{string.Join("|", Int)}]" : "[Date]";
    }
}
