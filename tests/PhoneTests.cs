using System.IO;
using System.Linq;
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
        // The feed entry whose News is the item shown first.
        var twitter = data.storyData.twitters.Find(t => t.News == news);
        int support = data.PlayerData.var["Support"];
        foreach (var command in new[] { "click NewsItem", "click Home", "click TwitterApp", "click Write", "click Topic", "wait 1" })
            Player.Do(command, TextWriter.Null);

        // A posted topic is stored as 3, the same value counted after three posts below.
        Assert.Equal(3, data.PlayerData.twitters[twitter]);
        Assert.Contains($"post {twitter.comment}: 刚刚", Player.Screen());
        // The support gain is drawn within the entry's own range.
        Assert.InRange(data.PlayerData.var["Support"] - support, twitter.minSupport, twitter.maxSupport);
    }

    [Fact]
    public void ThreePostsADayThenNoMore()
    {
        StoryTests.Boot();
        foreach (var command in new[] { "story phone.story", "wait 1", "mouse" })
            Player.Do(command, TextWriter.Null);
        // Three news items are read first so that three topics are there to post.
        foreach (var n in new[] { 1, 2, 3 })
            foreach (var command in new[] { "click NewsApp", "click NewsItem#" + n, "click Home" })
                Player.Do(command, TextWriter.Null);
        Player.Do("click TwitterApp", TextWriter.Null);
        foreach (var n in new[] { 1, 2, 3 })
            foreach (var command in new[] { "click Write", "click Topic#1", "wait 1" })
                Player.Do(command, TextWriter.Null);

        Assert.Equal(3, DataManager.Instance.PlayerData.twitters.Count(t => t.Value == 3));
        // After three posts the remaining-posts icon shows 0.
        Assert.Contains("sprite LeftTimes: tweet_icon_0", Player.Screen());
        Player.Do("click NoPosts", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Screen().Contains("label mainText: 【助手】今天不能再发了。"), 3));
    }
}
