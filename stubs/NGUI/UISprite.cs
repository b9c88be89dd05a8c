// Stand-in for the NGUI library's UISprite: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A widget drawing a named sprite of an atlas; here the name is kept as state.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] protected string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
