/*
 * Turns the object toward a pitch and yaw picked from the mouse position on standalone builds or
 * from tilt on other platforms, while rotate is set. When rotate is cleared, it eases back to
 * identity and then snaps there.
 */
using UnityEngine;

public class SimpleLookAround : MonoBehaviour
{
    public float xMin = -15F;
    public float xMax = 15F;
    public float yMin = -55F;
    public float yMax = 55F;
    public float smooth = 0.1F;
    public bool rotate = false;

    void Update()
    {
        if (rotate)
        {
            if (Global.platform == Platform.Standalone)
            {
                StandaloneControl();
            }
            else
            {
                MobileControl();
            }
            return;
        }
        // Snaps once within 5 degrees, because a 0.1 lerp alone would approach identity only
        // gradually.
        if (Quaternion.Angle(transform.localRotation, Quaternion.identity) > 5)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, 0.1f);
        }
        else
        {
            transform.localRotation = Quaternion.identity;
        }
    }

    void MobileControl()
    {
        // Lerp clamps t to 0..1; acceleration.y of 0 gives xMax pitch and -1 gives xMin.
        float pitch = Mathf.Lerp(xMax, xMin, -Input.acceleration.y);
        // Level tilt (x = 0) gives the middle of the yaw range, 0 with the defaults.
        float yaw = Mathf.Lerp(yMin, yMax, -Input.acceleration.x + 0.5f);

        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(pitch, yaw, 0), smooth / 2);
    }

    void StandaloneControl()
    {

        // The bottom of the screen maps to xMax pitch and the top to xMin; the left edge maps to
        // yMin yaw and the right edge to yMax.
        float pitch = Mathf.Lerp(xMax, xMin, Input.mousePosition.y / Screen.height);
        float yaw = Mathf.Lerp(yMin, yMax, Input.mousePosition.x / Screen.width);

        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(pitch, yaw, 0), smooth);
    }

}
