using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The phone in the office: news read, its topic posted, the feed and approval.
/// </summary>
public class PhoneTests
{
    [Fact]
    public void ReadNewsThenPostItsTopic()
    {
        StoryTests.Boot();
        var data = DataManager.Instance;
        foreach (var command in new[] { "story phone.story", "wait 1", "mouse", "click NewsApp" })
            Player.Do(command, TextWriter.Null);
        var news = Player.Find("NewsItem").GetComponent<UILabel>().text;
        var twitter = data.storyData.twitters.Find(t => t.News == news);
        int support = data.PlayerData.var["Support"];
        foreach (var command in new[] { "click NewsItem", "click Home", "click TwitterApp", "click Write", "click Topic", "wait 1" })
            Player.Do(command, TextWriter.Null);

        Assert.Equal(3, data.PlayerData.twitters[twitter]);
        Assert.Contains($"post {twitter.comment}: 刚刚", Player.Screen());
        Assert.InRange(data.PlayerData.var["Support"] - support, twitter.minSupport, twitter.maxSupport);
    }
}
