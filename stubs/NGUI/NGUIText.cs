// Stand-in for the NGUI library's NGUIText: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Text measuring with a plain fixed metric: a full-width (CJK) character is fontSize wide, any
/// other character half that, and a line is fontSize high.
/// </summary>
public static class NGUIText
{
    /// <summary>
    /// Size of the text printed with the label's font size, e.g. "ab\n中" at 16 gives (16, 32).
    /// </summary>
    public static Vector2 CalculatePrintedSize(string text, UILabel label)
    {
        if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
        string[] lines = text.Split('\n');
        float w = 0f;
        foreach (string line in lines)
        {
            w = Mathf.Max(w, LineWidth(line, label.fontSize));
        }
        return new Vector2(w, lines.Length * label.fontSize);
    }

    /// <summary>
    /// Number of lines the text takes when wrapped at the given width.
    /// </summary>
    internal static int WrappedLines(string text, UILabel label, int width)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        int count = 0;
        foreach (string line in text.Split('\n'))
        {
            float w = LineWidth(line, label.fontSize);
            count += width > 0 ? Mathf.Max(1, Mathf.CeilToInt(w / width)) : 1;
        }
        return count;
    }

    static float LineWidth(string line, int fontSize)
    {
        float w = 0f;
        foreach (char c in line)
        {
            w += c >= '\u2E80' ? fontSize : fontSize * 0.5f;
        }
        return w;
    }
}
