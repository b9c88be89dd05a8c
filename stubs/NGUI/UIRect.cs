// Stand-in for the NGUI library's UIRect: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Base of widgets and panels: something drawn with an alpha.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
