/*
 * Holds one save slot: scene state, variables, story position and page. It also carries a static
 * MutiWeekData shared by all slots. twitters is built on first use from the story's twitter list,
 * and GetTwitterQuestion finds the question tied to the current day.
 */
using System.Collections.Generic;

[System.Serializable]
public struct PlayerData
{
    public bool isValid;
    public SceneDataSet SceneData;
    public string date;
    public userVar var;
    public Process process;
    public int page;
    public static MutiWeekData GlobleData = new MutiWeekData();

    [System.NonSerialized]
    private Dictionary<Twitter, int> _twitters;
    public Dictionary<Twitter, int> twitters
    {
        get
        {
            if (_twitters == null)
            {
                _twitters = new Dictionary<Twitter, int>();
                // The three passes (days above 5, above 4, above 3) write the same entries with
                // the item's own day as value. The result is every twitter whose day is above 3.
                for (int i = 5; i >= 3; i--)
                {
                    foreach (var item in Singleton<DataManager>.Instance.storyData.twitters)
                    {
                        if (item.day > i)
                            _twitters[item] = item.day;
                    }
                }
            }
            return _twitters;
        }
    }

    public int GetTwitterQuestion()
    {
        foreach (var twit in twitters)
        {
            var twitter = twit.Key;
            // Returns the index in questions for the first enumerated twitter whose day equals var
            // "Day" and whose QuestionID converts to a positive number, or -1 if there is none.
            if (twit.Value == var["Day"] && Tools.ToInt(twit.Key.QuestionID) > 0)
                return Singleton<DataManager>.Instance.storyData.questions.FindIndex(x => x.ID == twitter.QuestionID);
        }
        return -1;
    }
}
