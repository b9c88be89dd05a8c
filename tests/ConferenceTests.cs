using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The press conference run from the sample story through the player's scene.
/// </summary>
public class ConferenceTests
{
    /// <summary>
    /// Boots, runs the sample day up to the four pops and asks the last one.
    /// </summary>
    static void AskQuestion()
    {
        Player.Boot(Path.Combine(Path.GetTempPath(), "conference-tests-" + Guid.NewGuid().ToString("N")));
        Player.Do("story conference.story", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("Pop4")?.GetComponent<UIButton>().enabled == true, 20));
        Player.Do("click Pop4", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("Option1") != null, 5));
    }

    [Fact]
    public void ChosenResponseMovesFiguresAndOpensResult()
    {
        AskQuestion();
        var option = Player.Find("Option1").GetComponent<OptionItem>();
        var response = (Response)typeof(OptionItem).GetField("response", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(option);
        int support = GamePanelBase.Support, chaos = GamePanelBase.Chaos, fund = GamePanelBase.Fund, rage = GamePanelBase.Rage;
        Player.Do("click Option1", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("ResultPanel/Next") != null, 20));
        Assert.Equal(support + response.Support, GamePanelBase.Support);
        Assert.Equal(chaos + response.Chaos, GamePanelBase.Chaos);
        Assert.Equal(fund + response.Fund, GamePanelBase.Fund);
        Assert.Equal(rage + response.Rage, GamePanelBase.Rage);
        Assert.Equal(response.Topic, Player.Find("ResponseText").GetComponent<UILabel>().text);
        Assert.Contains($"<{response.ID}><new>", PlayerPrefs.GetString(response.QustionID));
        Player.Do("click ResultPanel/Next", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("ConferencePanel") == null, 2));
    }

    [Fact]
    public void RejectYellsAndRaisesRageBySixty()
    {
        AskQuestion();
        int rage = GamePanelBase.Rage;
        Player.Do("click Reject", TextWriter.Null);
        Assert.True(EngineLoop.RunUntil(() => Player.Find("FakeNews") != null, 3));
        Assert.True(EngineLoop.RunUntil(() => Player.Find("ConferencePanel") == null, 10));
        Assert.Equal(rage + 60, GamePanelBase.Rage);
    }
}
