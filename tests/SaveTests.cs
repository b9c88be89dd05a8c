using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Save slots through the player's save screen: a slot saved mid-story loads back the scene, the
/// variables and the line, also after a restart.
/// </summary>
public class SaveTests
{
    /// <summary>
    /// The line the test saves on; LoadSlot1 expects it back on screen after each load.
    /// </summary>
    const string Line = "label mainText: 分数现在是5。";

    static bool Shows(string prefix)
    {
        return Player.Screen().Any(l => l.StartsWith(prefix));
    }

    static void Do(params string[] commands)
    {
        foreach (var c in commands) Player.Do(c, TextWriter.Null);
    }

    static void LoadSlot1(int saved)
    {
        Do("click Load");
        Assert.Contains("label Chapter1: 第1话 Start", Player.Screen());
        // Only slot 1 was written in this fresh folder, so the second chapter label stays empty.
        Assert.Equal("", Player.Find("Chapter2").GetComponent<UILabel>().text);
        Do("click Slot1");
        Assert.True(EngineLoop.RunUntil(() => Shows("sound MusicPlayer: theme"), 5));
        Do("wait 2");
        Assert.True(Shows(Line) && Shows("texture UITexture: office"));
        Assert.Equal(saved, DataManager.Instance.script.index);
        // The score was set to 42 after saving, so 5 here shows the load replaced the live value.
        Assert.Equal(5, DataManager.Instance.PlayerData.var["score"]);
    }

    [Fact]
    public void LoadResumesTheSavedLineWithTheSavedValues()
    {
        var dir = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));
        Player.Boot(dir);
        Do("click NewGame");
        // Clicks only while the line is not yet shown, so the save lands on this line rather than
        // past it; gives up after 20 steps.
        for (int i = 0; i < 20 && !Shows(Line); i++)
        {
            Do("wait 1");
            if (!Shows(Line)) Do("mouse");
        }
        int saved = DataManager.Instance.script.index;
        Do("click Save", "click Slot1");
        Assert.True(File.Exists(Global.saveDir + "save1.sav") && File.Exists(Global.saveDir + "save1.png"));
        Assert.True(Shows("label Episode1: Episode 1") && Shows("label Date1: "));

        Do("click Back", "mouse", "wait 1");
        DataManager.Instance.PlayerData.var["score"] = 42;
        // The story has moved past the saved line, so reaching saved again can only come from the
        // load.
        Assert.NotEqual(saved, DataManager.Instance.script.index);
        LoadSlot1(saved);

        // Same folder again: the slot and the unlocked music must survive a restart.
        Player.Boot(dir);
        Assert.Contains("theme", PlayerData.GlobleData.unlockedMusic);
        LoadSlot1(saved);
    }

    [Fact]
    public void ReplayHasNoMainScriptToSave()
    {
        StoryTests.Boot();
        Do("story cg.story", "wait 1");
        Assert.True(Shows("texture UITexture: cg_oath") && !Shows("texture UITexture: cover"));
        Do("click Save");
        // A replay has no main script, so the save screen offers no slots and writes no file.
        Assert.Null(Player.Find("Slot3"));
        Assert.Empty(Directory.GetFiles(Global.saveDir));
    }
}
