/*
 * Keeps progress that spans playthroughs: unlocked music and backgrounds, the latest save and its
 * variables, and readDict. readDict maps the text of a tag or target position to the furthest
 * order index reached after it. Update is called with each order. Music orders unlock their clip,
 * tag and target orders switch the current key, and every other order pushes that key's index
 * forward.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MutiWeekData
{
    public List<string> unlockedMusic = new List<string>();
    public PlayerData latest;
    public userVar userData;
    public List<string> unlockedBG = new List<string>();
    public Dictionary<string, int> readDict = new Dictionary<string, int>();

    string current = string.Empty;

    public void Update(Order order, Process process)
    {
        switch (order.type)
        {
            case Line.Music:
                var bgm = order as OrderBGM;
                if (unlockedMusic == null) unlockedMusic = new List<string>();
                if (!unlockedMusic.Contains(bgm.clipName))
                    unlockedMusic.Add(bgm.clipName);
                break;
            case Line.Tag:
            case Line.Target:
                current = process.ToString();
                // A key seen again is not reset, so the recorded index never moves back.
                if (!readDict.ContainsKey(process.ToString()))
                    readDict[current] = process.index;
                break;

            default:
                // For example, if an entry holds 4 and index 9 arrives, it becomes 9; a later 7
                // leaves it at 9.
                if (readDict.ContainsKey(current) && process.index > readDict[current])
                    readDict[current] = process.index;
                break;
        }
    }

    public void AddCG(string name)
    {
        if (unlockedBG == null) unlockedBG = new List<string>();
        if (!unlockedBG.Contains(name))
            unlockedBG.Add(name);
    }
}
