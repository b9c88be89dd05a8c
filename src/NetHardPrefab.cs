/*
 * A music row that starts its clip with a "PlayLoop" broadcast and turns red while playing, with
 * label1 pulsing. It is unmarked when another "PlayLoop" broadcast carries a different clip.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 网配音乐
/// </summary>
public class NetHardPrefab : MonoBehaviour
{
    public GameObject shadowObj;

    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public AudioClip clip;

    private bool isPlaying;

    /// <summary>
    /// The coroutine runs on the Director singleton, so disabling this row does not stop it.
    /// </summary>
    void OnClick()
    {
        if (!isPlaying)
            MonoSingleton<Director>.Instance.StartCoroutine(Play());
    }

    /// <summary>
    /// A broadcast of this row's own clip is ignored. Any other clip unsubscribes the row, restores
    /// black text and clears isPlaying, which ends Play's loop.
    /// </summary>
    void Reset(float volume, float duration, AudioClip clip)
    {
        if (clip == this.clip) return;
        Messager.RemoveListener<float, float, AudioClip>("PlayLoop", Reset);
        label2.color = Color.black;
        label3.color = Color.black;
        isPlaying = false;
    }

    IEnumerator Play()
    {
        Messager.Broadcast("PlayLoop", 0.6f, 2f, clip);
        Messager.AddListener<float, float, AudioClip>("PlayLoop", Reset);
        label2.color = Color.red;
        label3.color = Color.red;
        label1.text = LanguageManager.GetString("Playing");
        isPlaying = true;
        while (isPlaying)
        {
            // Alpha goes 0→1→0 every 6 seconds until Reset clears isPlaying.
            label1.alpha = Mathf.PingPong(Time.time / 3, 1);
            yield return null;
        }
        label1.alpha = 0;
    }
}
