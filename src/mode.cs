/// <summary>
/// How a TweenIntensity plays.
/// </summary>
public enum mode
{
    Once,
    Loop,
    PingPong,
    Return
}
