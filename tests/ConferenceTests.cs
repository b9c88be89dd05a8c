using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The press conference run from the sample story through the player's scene.
/// </summary>
public class ConferenceTests
{
    /// <summary>
    /// Boots and runs the sample day up to the four pops.
    /// </summary>
    static void StartConference()
    {
        // Each boot gets its own folder under a new Guid, so tests do not share saved state.
        Player.Boot(Path.Combine(Path.GetTempPath(), "conference-tests-" + Guid.NewGuid().ToString("N")));
        // TextWriter.Null drops the command's printout. The tests read state through Player.Find
        // and Player.Screen instead.
        Player.Do("story conference.story", TextWriter.Null);
    }

    /// <summary>
    /// Asks the question of that pop once the pops can be clicked.
    /// </summary>
    static void AskQuestion(string pop)
    {
        // The ?. keeps the check false while the pop does not exist yet. Clicking it must then
        // bring up Option1.
        Assert.True(EngineLoop.RunUntil(() => Player.Find(pop)?.GetComponent<UIButton>().enabled == true, 20));
        Player.Do("click " + pop, TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("Option1") != null, 5));
    }

    [Fact]
    public void ThreeAnswersMoveFiguresEachWithItsYellStampOrAct()
    {
        StartConference();
        // shows[i] is what must appear after answering round i + 1.
        var shows = new Func<bool>[]
        {
            () => Player.Find("China") != null,
            () => Player.Find("NobodyKnows") != null && Player.Screen().Contains("label Stamp: TRADE"),
            () => Player.Screen().Any(l => l.StartsWith("trump Shrink")),
        };
        AskQuestion("Pop1");
        // Totals are taken after the first question is asked but before any answer. The expected
        // end values are these plus each chosen response's deltas.
        int support = GamePanelBase.Support, chaos = GamePanelBase.Chaos, fund = GamePanelBase.Fund, rage = GamePanelBase.Rage;
        for (int round = 1; round <= 3; round++)
        {
            if (round > 1) AskQuestion("Pop" + round);
            var option = Player.Find("Option1").GetComponent<OptionItem>();
            // response is a private field read by name, so renaming it in OptionItem breaks this
            // test.
            var response = (Response)typeof(OptionItem).GetField("response", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(option);
            support += response.Support; chaos += response.Chaos; fund += response.Fund; rage += response.Rage;
            Player.Do("click Option1", TextWriter.Null);
            Assert.True(EngineLoop.RunUntil(shows[round - 1], 10));
            Assert.True(EngineLoop.RunUntil(() => Player.Find("ResultPanel/Next") != null, 20));
            Assert.Equal(response.Topic, Player.Find("ResponseText").GetComponent<UILabel>().text);
            // An answered response is saved under its question's ID with a <new> mark. ExtrasTests
            // shows that mark giving the archive's red dot.
            Assert.Contains($"<{response.ID}><new>", PlayerPrefs.GetString(response.QustionID));
            Player.Do("click ResultPanel/Next", TextWriter.Null);
        }
        // The panel must close once the third answer is done.
        Assert.True(EngineLoop.RunUntil(() => Player.Find("ConferencePanel") == null, 2));
        Assert.Equal((support, chaos, fund, rage), (GamePanelBase.Support, GamePanelBase.Chaos, GamePanelBase.Fund, GamePanelBase.Rage));
        Assert.Contains(Player.Screen(), l => l.StartsWith("steam achievements") && l.Contains("ACH_NOBODY_KNOWS"));
    }

    [Fact]
    public void ShownAgainWithoutHidingYellsOnce()
    {
        StartConference();
        Assert.True(EngineLoop.RunUntil(() => Player.Find("Pop1")?.GetComponent<UIButton>().enabled == true, 20));
        // A second AddEvent while the panel is already shown. The single CHINA broadcast must
        // still end the task only once, not once per AddEvent.
        Player.Find("ConferencePanel").GetComponent<ConferencePanel>().AddEvent();
        int ends = 0;
        Messager.AddListener("TaskEnds", () => ends++);
        Messager.Broadcast("CHINA");
        EngineLoop.Run(8);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void RejectYellsAndRaisesRageBySixty()
    {
        StartConference();
        // Pop4 is asked first here, not after Pop1 to Pop3.
        AskQuestion("Pop4");
        int rage = GamePanelBase.Rage;
        Player.Do("click Reject", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("FakeNews") != null, 3));
        Assert.True(EngineLoop.RunUntil(() => Player.Find("Pop1")?.GetComponent<UIButton>().enabled == true, 10));
        // One rejection adds exactly 60 rage.
        Assert.Equal(rage + 60, GamePanelBase.Rage);
        Assert.Equal(2, DataManager.Instance.PlayerData.var["times"]);
    }
}
