// Stand-in for the NGUI library's UILabel: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A text widget. <c>text</c> is the full text; <c>shownText</c> is the part on screen, which is
/// less while a TypewriterEffect is typing it out.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;

    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// Set by a TypewriterEffect: the revealed part, or null when all of the text shows.
    /// </summary>
    [System.NonSerialized] internal string revealed;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            Fit();
        }
    }

    /// <summary>
    /// The text as it is on screen now.
    /// </summary>
    public string shownText
    {
        get { return revealed ?? mText; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value;
            Fit();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            Fit();
        }
    }

    public override int width
    {
        get { return base.width; }
        set
        {
            base.width = value;
            if (mOverflow == Overflow.ResizeHeight) Fit();
        }
    }

    /// <summary>
    /// Shows the value of the popup list being changed (or the one on this object).
    /// </summary>
    public void SetCurrentSelection()
    {
        UIPopupList list = UIPopupList.current != null ? UIPopupList.current : GetComponent<UIPopupList>();
        if (list != null) text = list.value;
    }

    /// <summary>
    /// ResizeFreely makes the widget as big as the printed text; ResizeHeight keeps the width and
    /// takes the height of the wrapped lines.
    /// </summary>
    void Fit()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 size = NGUIText.CalculatePrintedSize(mText, this);
            base.width = Mathf.CeilToInt(size.x);
            base.height = Mathf.CeilToInt(size.y);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            base.height = NGUIText.WrappedLines(mText, this, base.width) * mFontSize;
        }
    }
}
