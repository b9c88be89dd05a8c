using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The story-script engine: orders read back, variables, the message bus, and scripts run through the
/// player's own scene.
/// </summary>
public class StoryTests
{
    /// <summary>
    /// Boots the player's scene with saves and prefs in a fresh folder.
    /// </summary>
    internal static void Boot()
    {
        // A fresh folder per boot keeps saves and prefs of earlier tests out.
        var dir = Path.Combine(Path.GetTempPath(), "story-tests-" + Guid.NewGuid().ToString("N"));
        Player.Boot(dir);
    }

    /// <summary>
    /// Loads a script of these lines as the game being played, which runs it from its start.
    /// </summary>
    static TextScript Play(params string[] lines)
    {
        // Every Play overwrites the same file.
        var file = Path.Combine(Application.persistentDataPath, "t.story");
        File.WriteAllLines(file, lines);
        var script = new TextScript { title = "t.story", fileName = file };
        script.updateOrders();
        // Registered under its title so Load finds it through the process title.
        DataManager.Instance.storyData.stories[script.title] = script;
        var data = DataManager.Instance.PlayerData;
        data.process = new Process { title = script.title };
        MonoSingleton<Director>.Instance.StartCoroutine(DataManager.Instance.Load(data, false));
        return script;
    }

    [Fact]
    public void RecordedLinesReadBackUnchanged()
    {
        string[] lines =
        {
            "【转场|classroom|淡出】", "[BGM:theme|80|2]", "[Date|3|15|9|30]", "[Daytime|night]",
            "[Image|101|0,0,1,1,0.5|door]", "[Alice|登场|1]", "[Alice|MoveTo|2|0.5]", "【时钟】",
            "[Camera|震动]", "[Camera|移动|door|1]", "[QQ|me|hello]", "【Message|SetOptions|Yes|No】",
        };
        foreach (var line in lines)
        {
            // Each line must read back exactly, and reparsing the text must keep the order type.
            var order = Order.Factory(line);
            Assert.Equal(line, order.ToString());
            Assert.Equal(order.type, Order.Factory(order.ToString()).type);
        }
    }

    [Fact]
    public void UserVarLogicAndArithmetic()
    {
        var v = new userVar();
        // b is added with no value and gets one only from the assignment below.
        v.Add("a=4");
        v.Add("b");
        // Evaluated left to right: 10-2-3 is 5, not 11, and 8/4*2 is 4, not 1.
        Assert.Equal(5, v.Math("10-2-3"));
        Assert.Equal(4, v.Math("8/4*2"));
        Assert.Equal(9, v.Math("a+10-5"));
        // An assignment returns the value it stores: 4 + 3 = 7.
        Assert.Equal(7, v.Math("b=a+3"));
        Assert.True(v.Logic("b>a"));
        Assert.False(v.Logic("a==5"));
        Assert.Equal(14, v.Math("2*(3+4)"));
        Assert.Equal(10, v.Math("(2+3)*(1+1)"));
        Assert.True(v.Logic("!(a>5)"));
        // 2*(4-1) = 6, below b's 7.
        Assert.True(v.Logic("b>2*(a-1)"));
        Assert.True(v.Logic("a>1&&(b>9||a==4)"));
    }

    [Fact]
    public void MessagerReachesEachSignatureAndSurvivesRemoval()
    {
        var heard = new List<string>();
        Callback first = null;
        // The first listener removes itself mid-broadcast; the listener after it is still heard,
        // and the second broadcast reaches only "none2".
        first = () => { heard.Add("none"); Messager.RemoveListener("TestEvent", first); };
        Callback<string> one = s => heard.Add(s);
        Callback<string, int> two = (s, i) => heard.Add(s + i);
        Callback<string, int, bool> three = (s, i, b) => heard.Add(s + i + b);
        Messager.AddListener("TestEvent", first);
        Messager.AddListener("TestEvent", () => heard.Add("none2"));
        // Listeners are kept per signature, so a broadcast reaches only those with its argument
        // types.
        Messager.AddListener("TestEvent", one);
        Messager.AddListener("TestEvent", two);
        Messager.AddListener("TestEvent", three);
        Messager.Broadcast("TestEvent");
        Messager.Broadcast("TestEvent");
        Messager.Broadcast("TestEvent", "x");
        Messager.Broadcast("TestEvent", "y", 2);
        Messager.Broadcast("TestEvent", "z", 3, true);
        // An event with no listeners is broadcast without error.
        Messager.Broadcast("NobodyHears", 1);
        Assert.Equal(new[] { "none", "none2", "none2", "x", "y2", "z3True" }, heard);
    }

    [Fact]
    public void ScriptRunsToItsEndWithItsVariables()
    {
        Boot();
        // n = 1 × 5 = 5 passes n>3, then n + 1 = 6.
        var script = Play("[Var:n=1]", "[Math|n=n*5]", "<if n>3>", "[Var:big=1]", "<END>", "[Math|n=n+1]");
        EngineLoop.RunUntil(() => script.index >= script.Order.Count, 5);
        Assert.Equal(6, DataManager.Instance.PlayerData.var["n"]);
        Assert.Equal(1, DataManager.Instance.PlayerData.var["big"]);
    }

    [Fact]
    public void FalseBlockSkipsNestedElseAndOpenRandomEndsScript()
    {
        Boot();
        // The outer if is false, so everything up to its own ELSE is skipped, the nested ELSE and
        // [Var:wrong=1] included. [Random] is never closed, yet the script still runs to its end.
        var script = Play("[Var:n=0]", "<if n>0>", "<if n>5>", "<ELSE>", "[Var:wrong=1]", "<END>", "[BREAK]",
            "<ELSE>", "[Var:right=1]", "<END>", "[Random]", "[Var:r=1]");
        EngineLoop.RunUntil(() => script.index >= script.Order.Count, 5);
        // A variable never set reads -1.
        Assert.Equal(-1, DataManager.Instance.PlayerData.var["wrong"]);
        Assert.Equal(1, DataManager.Instance.PlayerData.var["right"]);
        Assert.Equal(1, DataManager.Instance.PlayerData.var["r"]);

        // updateOrders rereads the file and replaces the orders instead of adding to them.
        File.WriteAllLines(script.fileName, new[] { "[Var:n=2]" });
        script.updateOrders();
        Assert.Single(script.Order);
    }

    [Fact]
    public void SampleStoryPlaysFromNewGameToItsEnd()
    {
        Boot();
        var said = new List<string>();
        Player.Looks.Add(lines => said.AddRange(lines.Where(l => l.StartsWith("label mainText") || l.StartsWith("label topText"))));
        Player.Do("click NewGame", TextWriter.Null);
        // Up to 200 steps. Yes is clicked only at the first question after the score reaches 5; a
        // later Yes prompt gets "wait 1" so it times out unanswered.
        for (int i = 0; i < 200 && !said.Contains("label mainText: 【旁白】故事结束。"); i++)
        {
            if (Player.Find("Yes") != null && said.Contains("label mainText: 分数现在是5。") && !said.Contains("label mainText: 【记者】您选择了是。"))
                Player.Do("click Yes", TextWriter.Null);
            else if (Player.Find("Left") != null)
                Player.Do("click Left", TextWriter.Null);
            else if (Player.Find("Yes") != null)
                Player.Do("wait 1", TextWriter.Null);
            else
                Player.Do("mouse", TextWriter.Null);
            Player.Screen();
        }
        // The same line is recorded on many steps.
        var shown = said.Distinct().ToList();
        foreach (var line in new[] { "分数现在是5。", "【记者】您选择了是。", "【旁白】分数大于5。", "【记者】时间到了，您没有回答。",
            "【旁白】您走向左边。", "【旁白】绕了2圈。", "【助手】这是被调用的剧本。", "【旁白】第二个剧本继续了，分数是6。", "【旁白】故事结束。" })
            Assert.Contains("label mainText: " + line, shown);
        Assert.Contains("label topText: 远处传来钟声。", shown);
        Assert.DoesNotContain("label mainText: 【旁白】这一行被跳过了。", shown);
        Assert.Equal(6, DataManager.Instance.PlayerData.var["score"]);
        Assert.Equal(1, PlayerData.GlobleData.userData["played"]);
        EngineLoop.Run(1);
        // Control returns to the player a second after the end.
        Assert.True(Global.control);
    }

    [Fact]
    public void VoicedLineThenPlayedCallSkippedThenHistoryShown()
    {
        Boot();
        // Marks side.story as played so Skip can pass over its call.
        PlayerPrefs.SetInt("side.story", 1);
        // His is global and outlives earlier tests.
        Global.His.Clear();
        var script = Play("总统：开始。：trump", "[Call:side.story]", "旁白：之后。");
        bool Shows(string line) => EngineLoop.RunUntil(() => Player.Screen().Contains(line), 5);

        // A trailing ：trump names a voice clip played on mainText at volume 1.
        Assert.True(Shows("sound mainText: trump volume 1"));
        Assert.True(Shows("label mainText: 【总统】开始。"));
        Player.Do("mouse", TextWriter.Null);
        Assert.True(Shows("label mainText: 【助手】这是被调用的剧本。"));
        Player.Do("click Skip", TextWriter.Null);
        Assert.True(Shows("label mainText: 【旁白】之后。"));

        Player.Do("scroll 1", TextWriter.Null);
        // History keeps the called script's line between the two, joined by a literal \n.
        Assert.Contains("label History: 【总统】开始。\\n【助手】这是被调用的剧本。\\n【旁白】之后。", Player.Screen());
        Player.Do("click Back", TextWriter.Null);
        Assert.True(Shows("label mainText: 【旁白】之后。"));
        // Closing the history leaves the script where it was.
        Assert.Equal(2, script.index);
    }

    /// <summary>
    /// In manual mode each page of a long line waits for a click; an English page with no space
    /// breaks at 90 chars.
    /// </summary>
    [Fact]
    public void LongLinePagesWaitForClicks()
    {
        Boot();
        // 100 + 75 + 75 characters. Without a click the next page does not appear within 10 or 8
        // seconds.
        Play("旁白：" + new string('甲', 100) + new string('乙', 75) + new string('丙', 75), "旁白：完。");
        EngineLoop.Run(0.1f);
        var label = Player.Find("mainText").GetComponent<TextLabel>();
        bool Shows(string part, float seconds) => EngineLoop.RunUntil(() => label.text.Contains(part), seconds);
        Assert.True(Shows("甲", 1));
        Assert.False(Shows("乙", 10));
        Player.Do("mouse", TextWriter.Null);
        Assert.True(Shows("乙", 1));
        Assert.False(Shows("丙", 8));
        Player.Do("mouse", TextWriter.Null);
        Assert.True(Shows("丙", 1));
        EngineLoop.Run(8);
        Player.Do("mouse", TextWriter.Null);
        Assert.True(Shows("完", 2));

        Boot();
        Config.language = "English";
        Play("Alice：" + new string('x', 250));
        EngineLoop.Run(0.1f);
        label = Player.Find("mainText").GetComponent<TextLabel>();
        // No space to break at: 83 + 7 = 90 x on the first page; the click adds 70 more, 160 of
        // the 250.
        Assert.True(Shows("【Alice】" + new string('x', 83) + "\n" + new string('x', 7), 1));
        EngineLoop.Run(8);
        Player.Do("mouse", TextWriter.Null);
        Assert.True(Shows("【Alice】" + new string('x', 83) + "\n" + new string('x', 77), 1));
        // Config is shared by every test, so the language is set back.
        Config.language = "简体中文";
    }
}
