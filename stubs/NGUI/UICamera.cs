// Stand-in for the NGUI library's UICamera: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// The UI event camera; here only its shared event state, set by whoever drives input.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// True while the pointer is over a UI element.
    /// </summary>
    public static bool isOverUI;
}
