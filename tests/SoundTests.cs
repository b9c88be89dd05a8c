using UnityEngine;
using Xunit;

/// <summary>
/// Music and effect orders played through the players Director makes.
/// </summary>
public class SoundTests
{
    static AudioSource Source(string name) => Player.Find(name).GetComponent<AudioSource>();

    static void Run(string line, float seconds)
    {
        MonoSingleton<Director>.Instance.StartCoroutine(Order.Factory(line).Resume());
        EngineLoop.Run(seconds);
    }

    [Fact]
    public void MusicFadesToOrderVolumeThenOut()
    {
        StoryTests.Boot();
        Config.musicVolume = 0.5f;
        // Order volume 80 at musicVolume 0.5 gives 0.8 × 0.5 = 0.4.
        Run("[BGM:theme|80|1]", 1.5f);
        var music = Source("MusicPlayer");
        Assert.Equal("theme", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal(0.4f, music.volume, 3);
        Run("[BGM:淡出]", 1.75f);
        // Partway through the fade-out, about half of 0.4.
        Assert.InRange(music.volume, 0.18f, 0.22f);
        EngineLoop.Run(2);
        Assert.Equal(0f, music.volume);
        // The fade leaves the clip assigned, only silenced.
        Assert.Equal("theme", music.clip.name);
    }

    [Fact]
    public void MusicLineWithSpaceAfterCommandWordPlaysItsClip()
    {
        StoryTests.Boot();
        Config.musicVolume = 0.5f;
        // A space in place of the colon after the command word still selects the music order.
        Run("[Music theme|80|1]", 1.5f);
        var music = Source("MusicPlayer");
        Assert.Equal("theme", music.clip?.name);
        Assert.Equal(0.4f, music.volume, 3);
    }

    [Fact]
    public void EffectWithVolumeOnlyPlaysOnce()
    {
        StoryTests.Boot();
        Config.soundVolume = 0.5f;
        // 60 at soundVolume 0.5 gives 0.6 × 0.5 = 0.3; the effect plays once on the one-shot
        // source and leaves SoundPlayer idle.
        Run("[SE:stamp|60]", 0.1f);
        var shot = Source("One Shot Clip");
        Assert.Equal("stamp", shot.clip.name);
        Assert.Equal(0.3f, shot.volume, 3);
        Assert.True(shot.isPlaying && !shot.loop);
        Assert.False(Source("SoundPlayer").isPlaying);
        EngineLoop.Run(0.5f);
        Assert.False(shot.isPlaying);
    }
}
