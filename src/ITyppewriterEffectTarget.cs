/// <summary>
/// What a TypewriterEffect types out: the target's text.
/// </summary>
public interface ITyppewriterEffectTarget
{
    string text { get; set; }
}
