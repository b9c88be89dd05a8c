// Stand-in for the NGUI library's TweenScale: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Tweens the object's local scale from "from" to "to".
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}
