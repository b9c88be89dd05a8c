/// <summary>
/// Time of day of a scene; alltime is the neutral setting.
/// </summary>
public enum Daytime
{
    alltime,
    morning,
    daytime,
    evening,
    night
}
