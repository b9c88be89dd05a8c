// Stand-in for the NGUI library's UIRoot: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Top of the UI tree; holds the virtual screen size the UI is laid out for.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}
