/*
 * Holds one texture for each of the four Daytime phases, and getTexture returns the one that
 * matches the given phase.
 */
using UnityEngine;
[System.Serializable]
public struct CameraMask
{
    public Texture morning;
    public Texture daytime;
    public Texture evening;
    public Texture night;
    public Texture getTexture(Daytime now)
    {
        switch (now)
        {
            case Daytime.morning:
                return morning;
            case Daytime.daytime:
                return daytime;
            case Daytime.evening:
                return evening;
            case Daytime.night:
                return night;
            // Any other Daytime value, such as alltime, falls through to here and yields null.
            default:
                return null;
        }
    }
}
