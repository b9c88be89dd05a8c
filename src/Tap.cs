/*
 * Reads the first touch, or the left mouse button in the Windows editor, as a screen position or a
 * drag vector. Offset, FloatOffset and deltaPosition share one static anchor, set where contact
 * starts and cleared when no touch is present. Each property reads or moves that anchor, so mixing
 * them during one drag changes each other's results.
 */
using UnityEngine;
public class Tap
{
    private static Tap tap;
    private Vector2 position;

    public static Vector2 Position
    {
        get
        {
            // In the editor with no button pressed this falls through to the touch check.
            if (Application.platform == RuntimePlatform.WindowsEditor)
                if (UnityEngine.Input.GetMouseButton(0))
                    return UnityEngine.Input.mousePosition;



            if (UnityEngine.Input.touchCount > 0)
                return UnityEngine.Input.GetTouch(0).position;
            return Vector2.zero;
        }
    }

    public static Vector2 Offset
    {
        get
        {
            Vector2 touch = Vector2.zero;
            if (Application.platform == RuntimePlatform.WindowsEditor && UnityEngine.Input.GetMouseButton(0))
                touch = UnityEngine.Input.mousePosition;
            else
            {
                if (UnityEngine.Input.touchCount <= 0)
                {
                    tap = null;
                    return Vector2.zero;
                }
                touch = UnityEngine.Input.GetTouch(0).position;
            }
            if (tap == null)
            {
                tap = new Tap();
                tap.position = touch;
            }

            // A 125 px drag to the right gives (0.5, 0); a 500 px drag gives (2, 0), clamped to
            // length 1 as (1, 0).
            Vector2 v = (touch - tap.position) / 250;
            if (v.sqrMagnitude > 1) v = v.normalized;
            return v;
        }
    }

    public static Vector2 FloatOffset
    {
        get
        {
            Vector2 touch = Vector2.zero;
            if (Application.platform == RuntimePlatform.WindowsEditor && UnityEngine.Input.GetMouseButton(0))
                touch = UnityEngine.Input.mousePosition;
            else
            {
                if (UnityEngine.Input.touchCount <= 0)
                {
                    tap = null;
                    return Vector2.zero;
                }
                touch = UnityEngine.Input.GetTouch(0).position;
            }
            if (tap == null)
            {
                tap = new Tap();
                tap.position = touch;
            }
            Vector2 v = (touch - tap.position);
            // Beyond 50 px the anchor trails the touch, moving at most 1 px per call toward the
            // point 50 px behind it; the returned vector is taken before that move.
            if (v.sqrMagnitude > 50 * 50)
            {
                tap.position = Vector3.MoveTowards(tap.position, touch - v.normalized * 50, 1);
            }
            return v;
        }
    }

    public static Vector2 deltaPosition
    {
        get
        {
            Vector2 touch = Vector2.zero;
            if (Application.platform == RuntimePlatform.WindowsEditor && UnityEngine.Input.GetMouseButton(0))
                touch = UnityEngine.Input.mousePosition;
            else
            {
                if (UnityEngine.Input.touchCount <= 0)
                {
                    tap = null;
                    return Vector2.zero;
                }
                touch = UnityEngine.Input.GetTouch(0).position;
            }
            if (tap == null)
            {
                tap = new Tap();
                tap.position = touch;
            }
            Vector2 v = (touch - tap.position);
            // The anchor follows the touch on each call, so a drag's first call returns zero and
            // each later call the movement since the previous one.
            tap.position = touch;
            return v;
        }
    }
}
