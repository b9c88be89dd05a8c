/*
 * Returns Unity's Input axis value on non-mobile platforms; on mobile it maps the four named axes
 * to Tap values (offset for movement, negated delta for look) and returns 0 for any other name.
 */
using UnityEngine;

public static class InputManager
{
    public static float GetAxis(string axis)
    {
        if (Global.platform == Platform.Mobile)
        {
            switch (axis)
            {
                case "Horizontal":
                    return Tap.Offset.x;
                case "Vertical":
                    return Tap.Offset.y;
                case "Mouse X":
                    return -Tap.deltaPosition.x;
                case "Mouse Y":
                    return -Tap.deltaPosition.y;
                default: return 0;
            }
        }
        else
            return Input.GetAxis(axis);
    }
}
