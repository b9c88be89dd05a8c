/// <summary>
/// Input mode of the build.
/// </summary>
public enum Platform
{
    Standalone,
    Mobile
}
