// Stand-in for the NGUI library's UIPanel: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Groups the widgets under it; its depth orders it among panels and its alpha fades them all.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth = 0;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}
