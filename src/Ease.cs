using UnityEngine;

/// <summary>
/// Easing curves over 0..1.
/// </summary>
public static class Ease
{
    /// <summary>
    /// Starts fast and slows to a stop: 1 - (1 - x)^2.
    /// </summary>
    public static float Ease_easeOut(float x)
    {
        return 1 - (1 - x) * (1 - x);
    }

    /// <summary>
    /// Rises from 0 to 1 at the middle and back to 0: 4x(1 - x).
    /// </summary>
    public static float Ease_parabola(float x)
    {
        return 4 * x * (1 - x);
    }
}
