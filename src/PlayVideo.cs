/*
 * Plays a Resources video full-screen on image layer 1, with a separate audio clip started once
 * the video starts.
 */
using UnityEngine;
using UnityEngine.Video;

public class PlayVideo : MonoBehaviour
{
    public VideoPlayer player;
    public AudioSource audioSource;

    public void Play(string args)
    {
        // args has the form "video|audio", both names under Resources/video; the part after '|' is
        // required.
        var strs = args.Split('|');
        if (player.targetTexture != null)
        {
            // Frees the previous call's render texture before a new screen-sized one replaces it.
            Destroy(player.targetTexture);
        }
        player.targetTexture = new RenderTexture(Global.width, Global.height, 24);
        ImageSystem.instance.GetLayer(1).mainTexture = player.targetTexture;
        ImageSystem.instance.Regular();
        audioSource.clip = Resources.Load<AudioClip>($"video/{strs[1]}");
        var request = Resources.LoadAsync<VideoClip>($"video/{strs[0]}");
        request.completed += (op) =>
        {
            player.clip = request.asset as VideoClip; player.gameObject.SetActive(true); player.Prepare();
        };
        // Removing before adding keeps a single OnPrepared subscription across repeated calls, as
        // OnPrepared does for started.
        player.prepareCompleted -= OnPrepared;
        player.prepareCompleted += OnPrepared;
    }

    void OnPrepared(VideoPlayer player)
    {
        player.started -= OnStarted;
        player.started += OnStarted;
        player.Play();
    }

    void OnStarted(VideoPlayer player)
    {
        audioSource.Play();
    }
}
