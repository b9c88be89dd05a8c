// Stand-in for the NGUI library's UITweener: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Base of the tweens: while enabled it moves its factor toward 1 (forward) or 0 (reverse) over
/// duration seconds, applies it each frame, and disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    [SerializeField] protected float mFactor = 0f;
    [SerializeField] protected float mDirection = 1f;

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        mDirection = -1f;
        enabled = true;
    }

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + mDirection * step);
        OnUpdate(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)) enabled = false;
    }

    /// <summary>
    /// Applies the value for the factor; factor 1 must give exactly the "to" value.
    /// </summary>
    protected abstract void OnUpdate(float factor);
}
