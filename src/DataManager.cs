using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the game being played (PlayerData), the story data of the current language and the main
/// script, and keeps the progress as the script runs.
/// </summary>
public class DataManager
{
    public static DataManager Instance
    {
        get { return Singleton<DataManager>.Instance; }
    }

    /// <summary>
    /// A field, so callers change the live data through it.
    /// </summary>
    public PlayerData PlayerData;

    public StoryData storyData = new StoryData();

    /// <summary>
    /// The main script: the one Load runs, whose orders move the saved progress.
    /// </summary>
    public TextScript script;

    /// <summary>
    /// The script coroutine Load started on the Director.
    /// </summary>
    Coroutine running;

    /// <summary>
    /// File of the data kept across playthroughs.
    /// </summary>
    static string GlobalFile
    {
        get { return Global.saveDir + "global.sav"; }
    }

    /// <summary>
    /// Starts with empty game data and reads the data kept across playthroughs.
    /// </summary>
    public void Startup()
    {
        PlayerData = new PlayerData { isValid = true };
        Prepare();
        if (File.Exists(GlobalFile))
            PlayerData.GlobleData = (MutiWeekData)SaveAndLoad.GetData(GlobalFile, typeof(MutiWeekData));
    }

    /// <summary>
    /// A new game: empty game data that starts at the first script by title.
    /// </summary>
    public void NewGame()
    {
        Startup();
        PlayerData.process.title = storyData.stories.Keys.Min();
        Messager.Broadcast("PlayStory");
    }

    /// <summary>
    /// Points the story data at the folder of the current language, loads it and its actor
    /// settings.
    /// </summary>
    public void GetDirectories()
    {
        storyData.language = Config.language;
        storyData.dirp = Application.streamingAssetsPath + "/Story/" + Config.language + "/";
        storyData.LoadData();
        ActorDataSet.Load(storyData.dirp + ActorDataSet.fileName);
    }

    /// <summary>
    /// Makes data the game being played. When resuming, the recorded scene orders are replayed
    /// first; then the saved script runs from the saved index, replacing the script Load ran
    /// before.
    /// </summary>
    public IEnumerator Load(PlayerData data, bool resume)
    {
        if (running != null)
            MonoSingleton<Director>.Instance.StopCoroutine(running);
        running = null;

        PlayerData = data;
        PlayerData.isValid = true;
        Prepare();

        script = GetScript(PlayerData.process.title);
        if (script == null)
        {
            Debug.LogError("找不到剧本(" + PlayerData.process.title + ")");
            yield break;
        }

        Messager.Broadcast("OnLoadStory");
        Messager.Broadcast("OpenUIWindow", "GameWindow");
        if (resume)
            yield return PlayerData.SceneData.ResumeAsync();

        if (PlayerData.process.index < script.Order.Count)
            running = MonoSingleton<Director>.Instance.StartCoroutine(script.mRun(PlayerData.process.index));
    }

    /// <summary>
    /// Called after each order has run. The main script's current order moves the progress past
    /// it; every order goes to the scene record and the data kept across playthroughs, which is
    /// written at tags, labels, music and MultiWeek orders.
    /// </summary>
    public void Record(Order order)
    {
        if (script != null && script.index >= 0 && script.index < script.Order.Count && script.Order[script.index] == order)
            PlayerData.process = new Process { title = script.title, index = script.index + 1 };

        PlayerData.SceneData.RecordOrder(order);
        PlayerData.GlobleData.Update(order, PlayerData.process);

        switch (order.type)
        {
            case Line.Tag:
            case Line.Target:
            case Line.Music:
            case Line.MultiWeek:
                SaveAndLoad.SetData(GlobalFile, PlayerData.GlobleData);
                break;
        }
    }

    /// <summary>
    /// Marks the post as posted on the current day.
    /// </summary>
    public void PushTwitter(Twitter twitter)
    {
        PlayerData.twitters[twitter] = PlayerData.var["Day"];
    }

    /// <summary>
    /// Marks the news as read: its post becomes a topic to post (-1) if it is not known yet.
    /// </summary>
    public void ReadNews(Twitter twitter)
    {
        if (!PlayerData.twitters.ContainsKey(twitter))
            PlayerData.twitters[twitter] = -1;
    }

    /// <summary>
    /// Makes the lists of the variables and scene record, so copies of PlayerData share them.
    /// </summary>
    void Prepare()
    {
        _ = PlayerData.var.Key;
        _ = PlayerData.var.Value;
        if (PlayerData.SceneData.orders == null)
            PlayerData.SceneData.orders = new System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// The script of that title, loaded from the language folder if it is not loaded yet.
    /// </summary>
    TextScript GetScript(string title)
    {
        if (string.IsNullOrEmpty(title)) return null;
        TextScript s;
        if (storyData.stories.TryGetValue(title, out s)) return s;
        string path = storyData.dirp + title;
        if (!File.Exists(path)) return null;
        s = new TextScript { title = title, fileName = path };
        s.updateOrders();
        storyData.stories[title] = s;
        storyData.UpdateTags(s);
        return s;
    }
}
