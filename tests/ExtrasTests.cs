using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Extras through the player's scene: the question archive, the CG gallery's pages, the language.
/// </summary>
public class ExtrasTests
{
    static void Click(string name) => Player.Do("click " + name, TextWriter.Null);

    static bool Shown(string name) => Player.Find(name) != null;

    [Fact]
    public void ArchiveUnlocksAnsweredQuestionsAndClearsTheRedDot()
    {
        StoryTests.Boot();
        // Only question 7 has a saved answer. Question 8 has none, so it stays locked and unshown.
        var asked = new Question { ID = "7", Topic = "Walls?" };
        asked.Add(new Response { ID = "1", QustionID = "7", Topic = "Yes", Support = 5, Fund = -3 });
        asked.Add(new Response { ID = "2", QustionID = "7", Topic = "No", Chaos = 2 });
        DataManager.Instance.storyData.questions = new List<Question> { asked, new Question { ID = "8" } };
        // Response 1 answered and not yet viewed. The <new> part is what gives the red dot.
        PlayerPrefs.SetString("7", "<1><new>");
        Click("Extras");
        Click("Archive");
        var lines = Player.Screen();
        Assert.Contains("archive: 2 questions, 1 unlocked", lines);
        Assert.Contains("red dot Q7", lines);
        Assert.False(Shown("Q8"));

        Click("Q7");
        lines = Player.Screen();
        Assert.DoesNotContain("red dot Q7", lines);
        // Opening the question drops the <new> mark and keeps the answer.
        Assert.Equal("<1>", PlayerPrefs.GetString("7"));
        Assert.Contains("label QuestionTopic: Walls?", lines);
        // Response 1 has Support +5, giving up, and Fund -3, giving down. Its Chaos is 0, so it
        // gets no chaos arrow.
        Assert.Contains("arrow vote1: up", lines);
        Assert.Contains("arrow fund1: down", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("arrow chaos"));
        // Response 2 was never chosen, so its text stays hidden. No Response3 exists because the
        // question holds two.
        Assert.Contains("label Unknown2: 未知", lines);
        Assert.False(Shown("Response3"));
    }

    [Fact]
    public void GalleryPagesShowPicturesOnceTheStoryShowedThem()
    {
        StoryTests.Boot();
        var cg = ScriptableSingleton<GameDataBase>.Instance.CG;
        Assert.Equal(3, cg.Count);
        // Fetching the third picture through ImageSystem is what unlocks it in the gallery.
        ImageSystem.instance.GetTexture(cg[2].name);
        Click("Extras");
        Click("Gallery");
        // Page 1 holds the first two pictures, both still locked. The third falls on page 2, and
        // there is no page 3.
        Assert.True(Shown("Locked1") && Shown("Locked2") && !Shown("Page3"));
        Assert.Contains("page Page1: on", Player.Screen());

        Click("Page2");
        var lines = Player.Screen();
        Assert.Contains("page Page2: on", lines);
        Assert.Contains(lines, l => l.StartsWith("texture Picture1: " + cg[2].name));
        Assert.False(Shown("Locked1") || Shown("CG2"));
    }

    [Fact]
    public void LanguageSwitchRefreshesTextsAndStoryFolder()
    {
        StoryTests.Boot();
        var caption = Player.Find("Extras").GetComponentInChildren<UILabel>();
        Assert.Equal("鉴赏", caption.text);
        // Visiting and leaving the archive first checks that texts built before the switch are
        // refreshed too.
        foreach (var name in new[] { "Extras", "Archive", "Back", "Back" }) Click(name);
        Click("English");
        Assert.Equal("Extras", caption.text);
        Assert.Equal("English", Config.language);
        // The story set follows the language: the English folder has side.story but no cg.story.
        Assert.True(DataManager.Instance.storyData.stories.ContainsKey("side.story"));
        Assert.False(DataManager.Instance.storyData.stories.ContainsKey("cg.story"));
        Click("Extras");
        Assert.Contains("sprite Logo: logo_en", Player.Screen());
        // Set after the switch, so the count comes from the English questions.
        PlayerPrefs.SetString("1", "<1>");
        Click("Archive");
        Assert.Contains("archive: 2 questions, 1 unlocked", Player.Screen());
        Click("Q1");
        Assert.Contains("label QuestionTopic: Mr. President,how will you handle tax reform?", Player.Screen());
    }

    [Fact]
    public void CreditsScrollOnThenBackThenReturnToTheExtras()
    {
        StoryTests.Boot();
        Click("Extras");
        Click("Credits");
        Player.Do("wait 2", TextWriter.Null);
        var staff = Player.Find("Staff").transform;
        // \\n is a literal backslash and n in the screen line, not a line break.
        Assert.Contains("label StaffText: 制作人员\\n\\n剧本：小王\\n程序：小李\\n感谢游玩\\n", Player.Screen());
        float scrolled = staff.localPosition.y;
        // After 2 seconds the staff list has scrolled more than 50 upward. One second later it is
        // moving back down.
        Assert.True(scrolled > 50);
        Player.Do("wait 1", TextWriter.Null);
        Assert.True(staff.localPosition.y < scrolled);
        Player.Do("wait 2", TextWriter.Null);
        // Two more seconds return to the extras screen with the staff list gone.
        Assert.True(Shown("Archive") && !Shown("Staff"));
    }
}
