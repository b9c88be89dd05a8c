using UnityEngine;

/// <summary>
/// A named background picture.
/// </summary>
[System.Serializable]
public class Stage
{
    public string name;
    public Texture texture;
}
