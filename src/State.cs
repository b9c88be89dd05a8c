/// <summary>
/// What a workshop panel is waiting for.
/// </summary>
public enum State
{
    Default,
    Query,
    Update,
    Creating
}
