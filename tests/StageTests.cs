using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage shifts, pictures and clickable picture layers through the player's ImageSystem and BackGround.
/// </summary>
public class StageTests
{
    /// <summary>
    /// Runs one order to its end on the Director; false if it has not finished within maxSeconds.
    /// </summary>
    static bool Run(string line, float maxSeconds)
    {
        var done = false;
        MonoSingleton<Director>.Instance.StartCoroutine(Then(Order.Factory(line).Excute(null), () => done = true));
        return EngineLoop.RunUntil(() => done, maxSeconds);
    }

    /// <summary>
    /// Unity runs a yielded IEnumerator as a nested coroutine, so action fires only after the order
    /// ends.
    /// </summary>
    static IEnumerator Then(IEnumerator order, Action action)
    {
        yield return order;
        action();
    }

    [Fact]
    public void ShiftsAndImageReachTheirEndState()
    {
        // A place order reads back as a shift with the 淡出 effect.
        Assert.Equal("【转场|office|淡出】", Order.Factory("【地点|office】").ToString());
        StoryTests.Boot();
        var stage = ImageSystem.instance.GetLayer(1);
        Assert.True(Run("【转场|hall|无】", 1));
        Assert.Equal("hall", stage.mainTexture.name);
        Assert.True(Run("【转场|office|时钟】", 3));
        Assert.Equal("office", stage.mainTexture.name);
        // End state of the clock shift: scale 30 and the fill complete.
        Assert.Equal(30f, stage.scale);
        Assert.Equal(1f, stage.mono.fillAmount);
        EngineLoop.Run(1.5f);
        // The cover layer has faded back to transparent.
        Assert.Equal(0f, ImageSystem.instance.GetLayer(9999).alpha);

        Assert.True(Run("[Image|2|300,100,2,0.5,1|window]", 1));
        EngineLoop.Run(1.1f);
        var picture = ImageSystem.instance.GetLayer(2);
        Assert.Equal("window", picture.mainTexture.name);
        Assert.Equal(new Vector3(300, 100), picture.localPosition);
        Assert.Equal(2f, picture.scale);
        Assert.Equal(0.5f, picture.alpha);
    }

    [Fact]
    public void SceneShowsAfterShiftToItsOwnStage()
    {
        StoryTests.Boot();
        // The scene is tied to the Classroom stage: shown while on it, hidden and reset once on
        // leaving it.
        Messager.Broadcast("SetScene", "Classroom");
        var scene = UnityEngine.Object.FindObjectOfType<Scene>();
        var resets = 0;
        scene.onReset = () => resets++;
        Assert.True(Run("【转场|Classroom|无】", 1));
        Assert.True(scene.sceneObj.activeSelf);
        Assert.True(Run("【转场|office|无】", 1));
        Assert.False(scene.sceneObj.activeSelf);
        Assert.Equal(1, resets);
    }

    /// <summary>
    /// A skipped effect stops the running cover tween and leaves isBlack as its cover, so a later
    /// Clock covers again.
    /// </summary>
    [Fact]
    public void SkippedCoverStopsTweenAndKeepsClockWorking()
    {
        StoryTests.Boot();
        var cover = ImageSystem.instance.GetLayer(9999);
        Messager.Broadcast("DoTweenCoverAnim", TweenType.FadeIn);
        EngineLoop.Run(0.2f);
        // Skip is set only around the fade-out, so only that effect is skipped.
        Global.skip = true;
        Messager.Broadcast("DoTweenCoverAnim", TweenType.FadeOut);
        Global.skip = false;
        EngineLoop.Run(0.3f);
        // The skipped fade-out lands at 0 at once, and the stopped fade-in does not raise it
        // again.
        Assert.Equal(0f, cover.alpha);
        Messager.Broadcast("DoTweenCoverAnim", TweenType.Clock);
        EngineLoop.Run(0.6f);
        Assert.Equal(1f, cover.alpha);
    }

    [Fact]
    public void ClickOnPictureLayerTakesItsBranch()
    {
        StoryTests.Boot();
        var file = Path.Combine(Application.persistentDataPath, "t.story");
        // Layer 103's fourth field, the alpha as in the Image order above, is 0, and its click
        // must take no branch; the click on 102 takes window. [BREAK] ends the door block.
        File.WriteAllLines(file, new[] { "[Image|101|0,0,1,1,0|door]", "[Image|102|9,0,1,1,0|window]",
            "[Image|103|0,0,1,0,0|door]", "<Trigger>", "<door>", "[Var:door=1]", "[BREAK]", "<window>", "[Var:window=1]", "<END>" });
        var script = new TextScript { title = "t.story", fileName = file };
        script.updateOrders();
        DataManager.Instance.script = script;
        MonoSingleton<Director>.Instance.StartCoroutine(script.mRun(0));
        EngineLoop.Run(0.5f);
        Player.Do("click 103/UITexture", TextWriter.Null);
        Player.Do("click 102/UITexture", TextWriter.Null);
        // The script has ended once its index passes the last order.
        Assert.True(EngineLoop.RunUntil(() => script.index >= script.Order.Count, 2));
        Assert.True(DataManager.Instance.PlayerData.var.Contains("window"));
        Assert.False(DataManager.Instance.PlayerData.var.Contains("door"));
    }
}
