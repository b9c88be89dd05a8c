using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene props as the player's scene wires them: time of day, camera orders, door, balloon game.
/// </summary>
public class PropsTests
{
    static void Run(string line)
    {
        // Runs one order line as the director would, then 0.1 seconds so it takes effect.
        MonoSingleton<Director>.Instance.StartCoroutine(Order.Factory(line).Resume());
        EngineLoop.Run(0.1f);
    }

    /// <summary>
    /// Collects every "Select" message from now on, so it must be called before the action that
    /// sends it.
    /// </summary>
    static List<string> Selected()
    {
        var heard = new List<string>();
        Messager.AddListener<string>("Select", heard.Add);
        return heard;
    }

    [Fact]
    public void TimeOfDayCameraMoveAndDoor()
    {
        StoryTests.Boot();
        Messager.Broadcast("SetScene", "Classroom");
        // Night removes the sun and dims the lamp to 0.25.
        Run("[Daytime|night]");
        var lamp = Player.Find("LampLight").GetComponent<Light>();
        Assert.Null(Player.Find("Sun"));
        Assert.True(lamp.enabled);
        Assert.Equal(0.25f, lamp.intensity);

        Run("[Camera|移动|door|1]");
        EngineLoop.Run(1);
        var rig = Player.Find("CameraRig").transform;
        Assert.Equal(new Vector3(3, 1.6f, 2), rig.position);
        Assert.Equal("door_dark", Player.Find("CameraMask").GetComponent<UITexture>().mainTexture.name);
        Assert.Equal("按 E 敲门", Player.Find("Tips").GetComponent<TextMesh>().text);

        var heard = Selected();
        Messager.Broadcast("OpenDoor");
        EngineLoop.Run(1);
        // Checked to 2 decimal places, as a float angle may not land exactly on 75.
        Assert.Equal(75, Player.Find("Door").transform.localEulerAngles.y, 2);
        Assert.Equal(new[] { "Opened" }, heard);

        // Daytime brings back the sun, removes the lamps and clears the camera mask.
        Run("[Daytime|daytime]");
        Assert.NotNull(Player.Find("Sun"));
        Assert.Null(Player.Find("Lamps"));
        Assert.Equal("clear", Player.Find("CameraMask").GetComponent<UITexture>().mainTexture.name);
    }

    /// <summary>
    /// CardSet during the card's move stops the move; a free horizontal axis keeps x and places y.
    /// </summary>
    [Fact]
    public void CardSetStopsItsMoveAndFreeAxisKeepsItsPlace()
    {
        StoryTests.Boot();
        Run("[Message|Card|0,100,1.5,1,1]");
        // Issued 0.1 seconds into the card's move. After a further second the card must sit at
        // CardSet's place and scale, so the move has stopped.
        Run("[Message|CardSet|10,20,2]");
        EngineLoop.Run(1);
        var card = Player.Find("Card").transform;
        Assert.Equal(new Vector3(10, 20), card.localPosition);
        Assert.Equal(Vector3.one * 2, card.localScale);

        // Configured while inactive, so Pixel_position first runs on activation with h, v and dy
        // already set.
        var pin = new GameObject("Pin");
        pin.SetActive(false);
        pin.transform.position = new Vector3(5, 7);
        var place = pin.AddComponent<Pixel_position>();
        place.h = Pixel_position.Hor.free;
        place.v = Pixel_position.Ver.Top;
        place.dy = -60;
        pin.SetActive(true);
        EngineLoop.Run(0.1f);
        // The expected y is 60 pixels below the top edge, mapped through the same camera. x stays
        // 5 because the horizontal axis is free.
        var top = Camera.current.ScreenToWorldPoint(new Vector3(0, Screen.height - 60)).y;
        Assert.Equal(new Vector3(5, top), pin.transform.position);
    }

    /// <summary>
    /// Ten balloons, one bullet each: 8 hits select "8", 7 select "Lose".
    /// </summary>
    [Theory]
    [InlineData(8, "8")]
    [InlineData(7, "Lose")]
    public void BalloonGameSelectsHitsOrLose(int hits, string result)
    {
        StoryTests.Boot();
        var heard = Selected();
        Messager.Broadcast("Balloon");
        var loons = Object.FindObjectOfType<ShootLoons>().loons;
        foreach (var loon in loons.Take(hits))
        {
            // Each balloon must appear within 6 seconds. The mouse press plus OnClick stand for
            // one shot.
            Assert.True(EngineLoop.RunUntil(() => loon.activeSelf, 6));
            Input.PressMouse(0);
            loon.SendMessage("OnClick");
            EngineLoop.Run(0.1f);
            Assert.False(loon.activeSelf);
        }
        // The balloons not hit are never clicked, so the game ends on its own.
        Assert.True(EngineLoop.RunUntil(() => heard.Count > 0, 30));
        Assert.Equal(new[] { result }, heard);
        // One bullet per hit: 8 hits leave 2, 7 leave 3.
        Assert.Equal("子弹：" + (10 - hits), Player.Find("Bullets").GetComponent<UILabel>().text);
    }
}
