/// <summary>
/// A place in the story: the script's title and an order index in it.
/// </summary>
[System.Serializable]
public struct Process
{
    public string title;
    public int index;

    /// <summary>
    /// "title:index", used as the key of a read section.
    /// </summary>
    public override string ToString()
    {
        return title + ":" + index;
    }
}
