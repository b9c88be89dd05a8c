/// <summary>
/// Animations of the screen cover.
/// </summary>
public enum TweenType
{
    None,
    Clock,
    Flash,
    Blink,
    Close,
    Open,
    FadeIn,
    FadeOut,
    FlashBack
}
