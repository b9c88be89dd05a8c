public static partial class Player
{
    /// <summary>
    /// Sound: Director makes the effect and music players itself; the screen's sound lines show them.
    /// </summary>
    static partial void BuildSound()
    {
    }
}
