using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Steam Workshop through the player's windows: publishing a story, finding its card, voting.
/// </summary>
public class SteamTests
{
    /// <summary>
    /// Boots in a fresh folder that is also the install path, with a preview and an older story.
    /// </summary>
    static string BootWithWorkshop()
    {
        var dir = Path.Combine(Path.GetTempPath(), "steam-tests-" + Guid.NewGuid().ToString("N"));
        Player.Boot(dir);
        Global.InstallPath = dir;
        File.Copy(Application.streamingAssetsPath + "/Graphic/default.png", dir + "/preview.png");
        Directory.CreateDirectory(dir + "/Workshop/Story/Old");
        File.WriteAllText(dir + "/Workshop/Story/Old/1.story", new string('a', 5000));
        return dir;
    }

    [Fact]
    public void PublishedStoryIsFoundWithItsTitleSizeAndVotes()
    {
        var dir = BootWithWorkshop();

        foreach (var command in new[] { "click Workshop", "wait 0.5", "type Title Tale", "click Check", "click Commit", "wait 1", "click Back", "click ViewWorkshop", "type Search Tale", "click SearchButton", "wait 1" })
            Player.Do(command, TextWriter.Null);

        Assert.True(File.Exists(dir + "/Workshop/Story/Tale/1.story"));
        long size = new DirectoryInfo(dir + "/Workshop").EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        var screen = Player.Screen();
        Assert.Contains("label CardTitle: Tale", screen);
        Assert.Contains($"label Size: {size / 1024}.{size % 1024 / 100}k", screen);
        Assert.Equal(64, Player.Find("Picture").GetComponent<UITexture>().mainTexture.width);

        Player.Do("click VoteUp", TextWriter.Null);
        Assert.Contains("label VotesUp: 1", Player.Screen());
        Player.Do("click VoteDown", TextWriter.Null);
        Assert.Contains("label VotesUp: 0", Player.Screen());
        Assert.Contains("label VotesDown: 1", Player.Screen());
    }

    [Fact]
    public void StatsAndItemsAreReadBackFromTheSaveFolder()
    {
        var dir = BootWithWorkshop();
        foreach (var command in new[] { "story steam.story", "click Workshop", "wait 0.5", "type Title Tale", "click Check", "click Commit", "wait 1", "click Back" })
            Player.Do(command, TextWriter.Null);

        Player.Boot(dir + "-fresh");
        Assert.DoesNotContain("steam stat stat_finish_game: 1", Player.Screen());
        Player.Boot(dir);
        foreach (var command in new[] { "click ViewWorkshop", "type Search Tale", "click SearchButton", "wait 1" })
            Player.Do(command, TextWriter.Null);
        Assert.Contains("steam stat stat_finish_game: 1", Player.Screen());
        Assert.Contains("label CardTitle: Tale", Player.Screen());
    }
}
