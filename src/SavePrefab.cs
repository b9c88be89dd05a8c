/*
 * One save slot. LoadData reads save<index>.sav and its .png from Global.saveDir into the labels,
 * or clears them when the file is missing. A click runs SaveOrLoad on the Director. In save mode
 * ("SAVE" in Global.tempString) it writes the screenshot held in Global.tempData, builds the
 * labels from the script title, stores "episode|title|time" in PlayerData.date and writes the save
 * file. Otherwise it loads the slot's data when valid, after broadcasting "Reset".
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class SavePrefab : MonoBehaviour
{
    public UILabel episode;
    public UILabel chapter;
    public UILabel date;

    private int index;

    private UITexture texture;
    private UIButton button;

    private PlayerData data;

    public void Init(int index)
    {
        this.button = GetComponent<UIButton>();
        this.texture = GetComponentInChildren<UITexture>();
        EventDelegate.Add(button.onClick, OnButtonClicked);
        this.index = index;
    }

    private void OnButtonClicked()
    {
        // The coroutine runs on the Director, so it does not depend on this slot staying active.
        Director.Instance.StartCoroutine(SaveOrLoad());
    }

    private IEnumerator SaveOrLoad()
    {
        string pictureFile = Global.saveDir + "save" + index + ".png";
        if (Global.tempString == "SAVE")
        {
            Texture2D screenshot = Global.tempData as Texture2D;
            File.WriteAllBytes(pictureFile, screenshot.EncodeToPNG());
            yield return null;
            // The script file name is split at its first space. For example, "2-3 Rain" gives
            // "2-3" and "Rain": episode 2 from the first character, chapter 3 from the part after
            // the dash, and the title "第3话 Rain". "0 Prologue" gives episode 0 and the title
            // "Prologue" alone. Only one digit is read, so "12-1 X" gives episode 1.
            string[] strings = Path.GetFileNameWithoutExtension(Singleton<DataManager>.Instance.script.title).Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            int episodeNumber = int.Parse(strings[0][0].ToString());
            string titleFormat = "第{0}话 {1}";
            string chapterNumber = "";
            if (episodeNumber == 0)
            {
                titleFormat = "{1}";
            }
            else
            {
                chapterNumber = strings[0].Split(new char[] { '-' })[1];
            }
            string title = string.Format(titleFormat, chapterNumber, strings[1]);

            string episode = "Episode " + episodeNumber;
            DateTime now = DateTime.Now;
            // The date, two spaces, then the unpadded hour and zero-padded minutes and seconds, as
            // in "yyyy/MM/dd  9:05:07".
            string time = string.Format("{0}  {1}:{2}:{3}", new object[] { now.ToString("yyyy/MM/dd"), now.Hour, now.ToString("mm"), now.ToString("ss") });
            Singleton<DataManager>.Instance.PlayerData.date = string.Format("{0}|{1}|{2}", episode, title, time);
            this.episode.text = episode;
            this.chapter.text = title;
            this.date.text = time;
            data = Singleton<DataManager>.Instance.PlayerData;
            // The .sav and .png share the slot index, which LoadData uses to find both again.
            SaveAndLoad.SetData(Global.saveDir + "save" + index + ".sav", data);
            this.texture.mainTexture = screenshot;
        }
        else
        {
            if (data.isValid)
            {
                // "Reset" is broadcast before the load coroutine starts.
                Messager.Broadcast("Reset");
                Director.Instance.StartCoroutine(Singleton<DataManager>.Instance.Load(data, true));
            }
        }
    }

    public IEnumerator LoadData(int index)
    {
        this.index = index;
        string saveFile = Global.saveDir + "save" + index + ".sav";
        if (File.Exists(saveFile))
        {
            data = (PlayerData)SaveAndLoad.GetData(saveFile, typeof(PlayerData));
            string pictureFile = Global.saveDir + "save" + index + ".png";
            yield return Tools.LoadTexture(pictureFile, x => texture.mainTexture = x);
            // The current format is "episode|title|time". A date without any '|' is split at its
            // first space instead: the first word becomes the chapter, the rest the date, and the
            // episode is fixed to "Episode 1".
            string[] fields = data.date.Split(new char[] { '|' });
            if (fields.Length <= 1)
            {
                string[] times = data.date.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                episode.text = "Episode 1";
                chapter.text = times[0];
                date.text = times[1];
                yield break;
            }
            episode.text = fields[0];
            chapter.text = fields[1];
            date.text = fields[2];
        }
        else
        {
            // An empty slot clears the labels and the picture. data is set to its default, and
            // SaveOrLoad's load path reads data.isValid.
            data = default(PlayerData);
            texture.mainTexture = null;
            episode.text = "";
            date.text = "";
            chapter.text = "";
        }
    }
}
