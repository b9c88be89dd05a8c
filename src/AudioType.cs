/// <summary>
/// What an AudioPlayer plays; the name is also its clip folder.
/// </summary>
public enum AudioType
{
    SE,
    Music
}
