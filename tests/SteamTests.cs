using System;
using System.IO;
using System.Linq;
using Steamworks;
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
        // The save folder doubles as the install path, so Workshop content is read and written
        // under this temp folder.
        var dir = Path.Combine(Path.GetTempPath(), "steam-tests-" + Guid.NewGuid().ToString("N"));
        Player.Boot(dir);
        Global.InstallPath = dir;
        File.Copy(Application.streamingAssetsPath + "/Graphic/default.png", dir + "/preview.png");
        Directory.CreateDirectory(dir + "/Workshop/Story/Old");
        // 5000 bytes keeps the Workshop folder above the 3000 bytes named below.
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
        // The expected size covers every file under Workshop, the Old story included, as whole
        // kilobytes plus one digit of remainder/100: 5000 bytes alone gives 4 and 904/100 = 9,
        // "4.9k".
        long size = new DirectoryInfo(dir + "/Workshop").EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        var screen = Player.Screen();
        Assert.Contains("label CardTitle: Tale", screen);
        Assert.Contains($"label Size: {size / 1024}.{size % 1024 / 100}k", screen);
        Assert.Equal(64, Player.Find("Picture").GetComponent<UITexture>().mainTexture.width);

        // Voting down after up moves the vote rather than adding a second one.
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

        // Another folder must not show the stat steam.story set, while the original folder must,
        // so stats and items are read back from the save folder.
        Player.Boot(dir + "-fresh");
        Assert.DoesNotContain("steam stat stat_finish_game: 1", Player.Screen());
        Player.Boot(dir);
        foreach (var command in new[] { "click ViewWorkshop", "type Search Tale", "click SearchButton", "wait 1" })
            Player.Do(command, TextWriter.Null);
        Assert.Contains("steam stat stat_finish_game: 1", Player.Screen());
        Assert.Contains("label CardTitle: Tale", Player.Screen());
    }

    /// <summary>Creates an item straight through Steam with the title, description and content folder.</summary>
    static void Publish(string title, string desc, string folder)
    {
        var id = new PublishedFileId_t();
        // The callback fills id during the wait below; StartItemUpdate needs that id, so the wait
        // has to come first.
        var created = CallResult<CreateItemResult_t>.Create((result, failure) => id = result.m_nPublishedFileId);
        created.Set(SteamUGC.CreateItem(AppId_t.Appid, EWorkshopFileType.k_EWorkshopFileTypeCommunity));
        Player.Do("wait 0.5", TextWriter.Null);
        var handle = SteamUGC.StartItemUpdate(AppId_t.Appid, id);
        SteamUGC.SetItemTitle(handle, title);
        SteamUGC.SetItemDescription(handle, desc);
        SteamUGC.SetItemContent(handle, folder);
        SteamUGC.SubmitItemUpdate(handle, "");
    }

    [Fact]
    public void ASmallResultOnAReusedCardHidesIt()
    {
        var dir = BootWithWorkshop();
        // The whole Workshop folder, with its 5000-byte story, makes Big larger than 3000 bytes.
        Publish("Big", "bigger than Small", dir + "/Workshop");
        foreach (var command in new[] { "click ViewWorkshop", "wait 1" })
            Player.Do(command, TextWriter.Null);
        Assert.Contains("label CardTitle: Big", Player.Screen());

        // The search finds Small (under 3000 bytes) first, on the card that showed Big, then Big.
        Directory.CreateDirectory(dir + "/Small");
        File.WriteAllText(dir + "/Small/1.story", "a");
        Publish("Small", "", dir + "/Small");
        foreach (var command in new[] { "type Search Small", "click SearchButton", "wait 1" })
            Player.Do(command, TextWriter.Null);
        // Big's title appears exactly once: the reused card no longer keeps it after the small
        // result.
        Assert.Single(Player.Screen(), line => line == "label CardTitle: Big");
    }
}
