// Stand-in for the NGUI library's UISlider: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A bar filled from 0 to 1.
/// </summary>
public class UISlider : MonoBehaviour
{
    [SerializeField] protected float mValue = 0f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
