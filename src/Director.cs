/*
 * Game-wide director singleton. Init subscribes the story and Steam message handlers, starts
 * DataManager and creates the sound-effect and music players as children. Dispose, also called
 * from OnDisable, releases DataManager and removes those handlers. Static helpers strip an
 * optional leading size tag from text, set the font size, then type or set the rest and rewrite
 * color tags. Other members animate stat changes, switch language and start scenarios.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//导演
public class Director : MonoSingleton<Director>
{
    /// <summary>
    /// Both AudioPlayers are parented to this object, so they share its lifetime.
    /// </summary>
    protected override void Init()
    {
        Messager.AddListener("PlayStory", PlayStory);
        Messager.AddListener<string>("SteamStat", ISteam.Statistic);
        Messager.AddListener<string>("Achievement", ISteam.Achievment);

        Singleton<DataManager>.Instance.Startup();
        var soundPlayer = new GameObject("SoundPlayer").AddComponent<AudioPlayer>();
        soundPlayer.type = global::AudioType.SE;
        soundPlayer.transform.parent = transform;
        var musicPlayer = new GameObject("MusicPlayer").AddComponent<AudioPlayer>();
        musicPlayer.type = global::AudioType.Music;
        musicPlayer.transform.parent = transform;
    }

    public override void Dispose()
    {
        Singleton<DataManager>.Release();
        Messager.RemoveListener("PlayStory", PlayStory);
        Messager.RemoveListener<string>("Achievement", ISteam.Achievment);
        Messager.RemoveListener<string>("SteamStat", ISteam.Statistic);
    }

    private void OnDisable()
    {
        Dispose();
    }

    /// <summary>
    /// Stops every coroutine on the director first, including orders started through sendMessage,
    /// before loading the saved player data.
    /// </summary>
    void PlayStory()
    {
        StopAllCoroutines();
        StartCoroutine(Singleton<DataManager>.Instance.Load(Singleton<DataManager>.Instance.PlayerData, false));
    }

    /// <summary>
    /// A null or empty name ends at once without calling action. The Steam branch passes the same
    /// streaming-assets path as a one-item array.
    /// </summary>
    public IEnumerator LoadClip(string name, string subDir, System.Action<AudioClip> action)
    {
        if (string.IsNullOrEmpty(name))
            yield break;

        if (Global.steam)
        {
            var list = new System.Collections.Generic.List<string>();
            list.Add(Application.streamingAssetsPath);
            yield return Tools.LoadClip(name, subDir, action, list.ToArray());
        }
        else
        {
            yield return Tools.LoadClip(name, subDir, action, Application.streamingAssetsPath);
        }
    }

    /// <summary>
    /// 填入格式化串和属性名，返回格式化串和公共串
    /// </summary>
    public static string PercentFormat(string format, int value, string label)
    {
        // value is in hundredths: 1234 becomes 12.34, formatted "12.3". With format "{0}% {1}"
        // that gives "12.3% " followed by the localized label.
        var st = LanguageManager.GetString(label);
        return string.Format(format, (value / 100f).ToString("0.0"), st);
    }

    /// <summary>
    /// "[size=40]Hello[/size]" loses its last 7 characters (the closing tag) and is split at the
    /// first ']' into "[size=40" and "Hello". 40 becomes the font size and "Hello" is typed out.
    /// "TextEnds" is sent only after typing finishes.
    /// </summary>
    public static IEnumerator DoText(UILabel label, string text)
    {
        if (text.StartsWith("[size="))
        {
            var parts = text.Remove(text.Length - 7).Split(new char[] { ']' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            text = parts[1];
            label.fontSize = Tools.ToInt(parts[0].Split(new char[] { '=' })[1]);
        }
        yield return Tools.DoText(text, (t) => label.text = t);
        Messager.Broadcast("TextEnds");
    }

    /// <summary>
    /// Same size-tag handling as the UILabel overload, for a uGUI Text.
    /// </summary>
    public static IEnumerator DoText(Text uiText, string text)
    {
        if (text.StartsWith("[size="))
        {
            var parts = text.Remove(text.Length - 7).Split(new char[] { ']' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            text = parts[1];
            uiText.fontSize = Tools.ToInt(parts[0].Split(new char[] { '=' })[1]);
        }
        yield return Tools.DoText(text, (t) => uiText.text = t);
        Messager.Broadcast("TextEnds");
    }

    /// <summary>
    /// Sets the text at once. Color tags are rewritten, so "[color=ff0000]Hi[/color]" becomes
    /// "[c][ff0000]Hi[-][/c]".
    /// </summary>
    public static void SetText(UILabel label, string text)
    {
        if (text.StartsWith("[size="))
        {
            var parts = text.Remove(text.Length - 7).Split(new char[] { ']' }, 2, System.StringSplitOptions.RemoveEmptyEntries);
            text = parts[1];
            label.fontSize = Tools.ToInt(parts[0].Split(new char[] { '=' })[1].Trim());
        }
        label.text = text.Replace("[/color]", "[-][/c]").Replace("[color=", "[c][");
    }

    /// <summary>
    /// [异步]
    /// </summary>
    public IEnumerator ValueChange(string field, int change, UILabel value, UILabel changeLabel, string key, Color color_increase, Color color_decrease)
    {
        // The stored value already includes the change, so the count starts from before - change.
        // Example: before 5000 and change 250 start at 4750. The value label then rises toward
        // "50.0%" while the change label counts up toward "+ 2.5%".
        int before = Singleton<DataManager>.Instance.PlayerData.var[field];
        if (change == 0)
        {
            value.text = PercentFormat("{0}% {1}", before, key);
            changeLabel.text = LanguageManager.GetString(key) + " " + LanguageManager.GetString("Unchanged");
            changeLabel.color = Color.black;

            yield return new WaitForSeconds(0.6f);
        }
        else
        {
            int from = before - change;
            changeLabel.color = change > 0 ? color_increase : color_decrease;
            string format = change > 0 ? "+ {0}% {1}" : "- {0}% {1}";
            // The counting coroutine is not awaited. This method returns after 0.6 s either way.
            StartCoroutine(Tools.DisplayInt(0, change, (c) =>
            {
                changeLabel.text = PercentFormat(format, Mathf.Abs(c), key);
                value.text = PercentFormat("{0}% {1}", from + c, key);
            }));
            yield return new WaitForSeconds(0.6f);
        }

    }

    /// <summary>
    /// Switches the story and UI language (kept in the settings): loads that language's story data
    /// and tells the texts to reload.
    /// </summary>
    public void SetLanguage(string language)
    {
        Config.language = language;
        Singleton<DataManager>.Instance.GetDirectories();
        // Sent only after the config and directories are updated.
        Messager.Broadcast("Language");
    }

    public void ShowScenario(string filename)
    {
        StartCoroutine(Scenario(filename));
    }

    /// <summary>
    /// Opens the game window, runs the story file to its end, then asks for the back window.
    /// </summary>
    IEnumerator Scenario(string filename)
    {
        Messager.Broadcast("OnLoadStory");
        Messager.Broadcast("OpenUIWindow", "GameWindow");
        yield return Singleton<DataManager>.Instance.storyData.Start(filename, "");
        Messager.Broadcast("OpenBackWindow");
    }
}
