/// <summary>
/// A UI script that fills its widget (text, sprite) from the current language; Init redoes it.
/// </summary>
public interface UIScript
{
    void Init();
}
