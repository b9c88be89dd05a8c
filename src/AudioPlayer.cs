/*
 * Plays audio clips requested over the message bus, one player per AudioType, and caches each
 * loaded clip by name. A "PlayAudio" order is filtered by type. Its clip comes from the cache, or
 * is loaded first from Resources and then through the Director. PlayClip then sends it either to a
 * pooled one-shot source or to the single looping source. The looping source's volume is driven by
 * one coroutine at a time. The clip names "fade" and "stop" fade the looping source to silence
 * instead of playing anything.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//音频播放器
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// type selects which messages are subscribed, the Resources folder clips load from, and
    /// whether the sound or music volume setting scales the output.
    /// </summary>
    public AudioType type;
    AudioSource source;
    bool play = true;
    /// <summary>
    /// The one volume coroutine allowed to run; StartNewCoroutine replaces it and PlayScheduled
    /// stops it.
    /// </summary>
    Coroutine coroutine;
    /// <summary>
    /// Clips already loaded, keyed by order clip name, so a repeated name plays without loading
    /// again.
    /// </summary>
    Dictionary<string, AudioClip> AudioDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Pool of non-looping child sources; idle ones are reused before new ones are created.
    /// </summary>
    List<AudioSource> oneShotSources = new List<AudioSource>();

    void Start()
    {
        // The looping source starts silent; its volume rises only through UpdateVolume or
        // PlayScheduled.
        source = gameObject.AddComponent<AudioSource>();
        source.volume = 0;
        source.loop = true;
        Messager.AddListener<OrderClip>("PlayAudio", Play);
        Messager.AddListener<AudioType, AudioClip, float>("PlayScheduled", PlayScheduled);
        Messager.AddListener("Reset", Reset);
        if (type == AudioType.SE)
            Messager.AddListener<AudioClip, float>("PlayOneShot", PlayOneShot);
        else if (type == AudioType.Music)
            Messager.AddListener<float, float, AudioClip>("PlayLoop", PlayLoop);
    }
    void OnDestroy()
    {
        Messager.RemoveListener<OrderClip>("PlayAudio", Play);
        Messager.RemoveListener<AudioType, AudioClip, float>("PlayScheduled", PlayScheduled);
        Messager.RemoveListener("Reset", Reset);
        Messager.RemoveListener<AudioClip, float>("PlayOneShot", PlayOneShot);
        Messager.RemoveListener<float, float, AudioClip>("PlayLoop", PlayLoop);
    }
    void Reset()
    {
        // With the clip cleared, the next PlayLoop treats any clip as new and restarts playback.
        source.clip = null;
    }

    /// <summary>
    /// Orders typed SoundEffect or Music are handled only by the player of the matching AudioType;
    /// orders of any other line type go on to every player.
    /// </summary>
    void Play(OrderClip order)
    {
        //音乐只有这两种，其他时候不触发
        if ((order.type == Line.SoundEffect || order.type == Line.Music) && (type != (order.type == Line.SoundEffect ? AudioType.SE : AudioType.Music)))
            return;

        string clipName = order.clipName;
        AudioClip clip = null;
        //检查此音频是否被播放过
        if (!AudioDic.TryGetValue(clipName, out clip) && !clip)
        {
            //加载此音频
            StartCoroutine(LoadClip(order));
        }
        else
        {
            PlayClip(order, clip);
        }
    }

    IEnumerator LoadClip(OrderClip order)
    {
        // For example, a Music player asked for "theme" requests "Audio/Music/theme"; the request
        // is polled once per frame until done.
        var url = string.Format("Audio/{0}/{1}", type, order.clipName);
        var request = Resources.LoadAsync(url, typeof(AudioClip));
        while (!request.isDone)
        {
            yield return 0;
        }
        AudioClip clip = request.asset as AudioClip;
        // When Resources has no such clip, the Director loads it by name and type and hands it
        // back through the callback before this coroutine resumes.
        if (clip == null)
        {
            yield return MonoSingleton<Director>.Instance.LoadClip(order.clipName, type.ToString(), c =>
            {
                clip = c;
            });
        }
        if (clip)
        {
            PlayClip(order, clip);
        }
        else
        {
            //出错了 淡出播放的音乐
            float duration = 0;
            float volume = 0;
            // "stop" and "fade" are command names rather than clips, so loading them fails and
            // they are handled here on first use.
            if (order.clipName == "stop")
            {
                duration = 0.2f;
            }
            else if (order.clipName == "fade")
            {
                duration = 3.5f;
            }
            else
            {
                Debug.LogError($"找不到音频<{order.clipName}>，声音可能无法正确播放.");
                yield break;
            }
            // One-shot sources lose their clips and the looping source fades out; a sound effect
            // order also announces "SoundOut".
            foreach (var item in oneShotSources)
            {
                item.clip = null;
            }
            StartNewCoroutine(volume, duration);
            if (order.type == Line.SoundEffect)
            {
                Messager.Broadcast("SoundOut");
            }
        }
    }

    private void PlayClip(OrderClip order, AudioClip clip)
    {
        if (order.clipName == "fade")
        {
            StartNewCoroutine(0, 3.5f);
            return;
        }
        if (order.clipName == "stop")
        {
            StartNewCoroutine(0, 0.2f);
            return;
        }
        // "fade" and "stop" return above, so only real clips enter the cache.
        if (!AudioDic.ContainsKey(order.clipName))
        {
            AudioDic[order.clipName] = clip;
        }
        // Int[0] is a percentage: 80 gives volume 0.8; Int[1], when present, is the fade time in
        // seconds for the looping source.
        var volume = order.Int[0] / 100f;
        var duration = order.Int.Length < 2 ? 0 : order.Int[1];
        // A sound effect with no second value, or a zero one, plays as a one-shot; a sound effect
        // with a nonzero duration, and all music, goes through the looping source.
        if (type == AudioType.SE && (order.Int.Length < 2 || order.Int[1] == 0))
        {
            PlayOneShot(clip, volume);
        }
        else
        {
            PlayLoop(volume, duration, clip);
        }
    }
    void PlayOneShot(AudioClip clip, float volume)
    {
        // Takes the first idle pooled source, otherwise adds a child object with a new non-looping
        // source.
        var cur = oneShotSources.Find(x => !x.isPlaying);
        if (cur == null)
        {
            var item = new GameObject("One Shot Clip");
            item.transform.SetParent(this.transform);
            cur = item.AddComponent<AudioSource>();
            cur.loop = false;
            oneShotSources.Add(cur);
        }
        cur.clip = clip;
        // The sound volume setting is applied once at start, so later settings changes don't reach
        // a clip already playing.
        cur.volume = volume * Config.soundVolume;
        cur.Play();
    }

    void PlayLoop(float volume, float duration, AudioClip clip)
    {
        // The same clip keeps playing without restarting and only its volume fades; a null clip
        // just retargets the volume.
        if (clip != null && source.clip != clip)
        {
            source.clip = clip;
            source.Play();
        }
        StartNewCoroutine(volume, duration);
    }
    //淡出
    IEnumerator UpdateVolume(float volume, float duration)
    {
        // Fades linearly from the current volume: volume 0.8 with musicVolume 0.5 targets 0.4, so
        // from a start of 0 it is at 0.2 halfway through. A zero duration skips the fade.
        float targetVolume = volume * (type==AudioType.SE ? Config.soundVolume : Config.musicVolume);
        var startVolume = source.volume;
        if (duration > 0)
        {
            for (float timer = 0; timer < duration; timer += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(startVolume, targetVolume, timer / duration);
                yield return null;
            }
        }
        // After the fade this never ends, reapplying the volume each frame so settings changes
        // take effect live; it is replaced only by StartNewCoroutine or stopped by PlayScheduled.
        while (true)
        {
            targetVolume = volume * (type == AudioType.SE ? Config.soundVolume : Config.musicVolume);
            source.volume = targetVolume;
            yield return null;
        }
    }
    void PlayScheduled(AudioType type, AudioClip clip, float time)
    {
        if (type == this.type)
        {
            // The volume coroutine is stopped so it can't overwrite the full volume set here; the
            // clip then starts at the given DSP time.
            if (coroutine != null)
                StopCoroutine(coroutine);
            source.clip = clip;
            source.volume = 1;
            source.PlayScheduled(time);
        }
    }
    void StartNewCoroutine(float volume, float duration)
    {
        // Stopping the previous coroutine keeps two fades from writing the volume in turn.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(UpdateVolume(volume, duration));
    }
}
