// Stand-in for the NGUI library's UITexture: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A widget drawing a whole texture (or the uvRect part of it).
/// </summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    /// <summary>
    /// Takes the size of the shown part of the texture, e.g. 1920x1080 with the full uvRect.
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        width = Mathf.RoundToInt(mTexture.width * mRect.width);
        height = Mathf.RoundToInt(mTexture.height * mRect.height);
    }
}
