// Stand-in for the NGUI library's TypewriterEffect: a small working replacement written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Types out text on the UILabel of its object at charsPerSecond. The text comes from target's
/// public <c>text</c> property when a target is set (and is copied to the label's text), else
/// from the label's own text. The label's <c>shownText</c> holds the part typed so far.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    /// <summary>
    /// Object whose <c>text</c> is typed out (the game's ITyppewriterEffectTarget); null types the
    /// label's own text.
    /// </summary>
    public MonoBehaviour target;

    /// <summary>
    /// Runs once the whole text shows.
    /// </summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized] bool mActive;
    [System.NonSerialized] float mOffset;

    protected void OnEnable()
    {
        ResetToBeginning();
    }

    /// <summary>
    /// Starts typing again from the first character; the text is read on the next frames, so it
    /// may be set after this call.
    /// </summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mOffset = 0f;
    }

    /// <summary>
    /// Shows the whole text at once and runs onFinished; does nothing when not typing.
    /// </summary>
    public void ToTheEnd()
    {
        if (!mActive) return;
        mOffset = float.MaxValue;
        Refresh();
    }

    protected void Update()
    {
        if (mActive) mOffset += charsPerSecond * Time.deltaTime;
        Refresh();
    }

    /// <summary>
    /// Puts the text and the typed part on the label; at the end of the text typing stops and
    /// onFinished runs.
    /// </summary>
    void Refresh()
    {
        UILabel label = GetComponent<UILabel>();
        string full = label.text;
        if (target != null)
        {
            full = target.GetType().GetProperty("text").GetValue(target, null) as string ?? "";
            label.text = full;
        }
        if (!mActive)
        {
            label.revealed = null;
            return;
        }
        if (mOffset < full.Length)
        {
            label.revealed = full.Substring(0, (int)mOffset);
            return;
        }
        label.revealed = null;
        mActive = false;
        EventDelegate.Execute(onFinished);
    }
}
