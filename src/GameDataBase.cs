using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared data: the stages, the CG gallery and the speakers' voice indexes.
/// </summary>
public class GameDataBase : ScriptableSingleton<GameDataBase>
{
    /// <summary>
    /// Stages known before any picture file is read.
    /// </summary>
    public List<Stage> stageData = new List<Stage>();

    /// <summary>
    /// Pictures found under Graphic/CG/, in the order found.
    /// </summary>
    public List<CGData> CG = new List<CGData>();

    List<string> voices = new List<string>();

    /// <summary>
    /// Adds a CG picture; a name already listed is replaced by the later file.
    /// </summary>
    public void AddCG(string dirp, string fileName, string path)
    {
        var data = new CGData { name = fileName, path = path };
        var index = CG.FindIndex(x => x.name == fileName);
        if (index >= 0)
            CG[index] = data;
        else
            CG.Add(data);
    }

    /// <summary>
    /// Marks a picture as seen, so the gallery shows it; an empty name does nothing.
    /// </summary>
    public void UnLockImage(string imageName)
    {
        if (string.IsNullOrEmpty(imageName)) return;
        PlayerPrefs.SetInt(CGData.Key(imageName), 1);
    }

    /// <summary>
    /// Index of the speaker in the list of voiced speakers, added on first use.
    /// </summary>
    public int GetVoiceIndex(string name)
    {
        var index = voices.IndexOf(name);
        if (index < 0)
        {
            voices.Add(name);
            index = voices.Count - 1;
        }
        return index;
    }
}
