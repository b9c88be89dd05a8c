using System.Collections;
using UnityEngine;

/// <summary>
/// The slots of the save screen: slot i (from 1) gets its index once and reads its file each time
/// the screen shows. Opened to save, a click on a slot saves there; otherwise it loads from there.
/// </summary>
public class SaveSlots : MonoBehaviour
{
    public SavePrefab[] slots;

    void Awake()
    {
        for (int i = 0; i < slots.Length; i++)
            slots[i].Init(i + 1);
    }

    void OnEnable()
    {
        for (int i = 0; i < slots.Length; i++)
            StartCoroutine(slots[i].LoadData(i + 1));
    }

    /// <summary>
    /// Opens the save screen to save, with a picture of the screen taken at the end of this frame;
    /// with no main script loaded (e.g. a scenario replay) there is nothing to save.
    /// </summary>
    public static void OpenSave()
    {
        if (DataManager.Instance.script == null)
            return;
        MonoSingleton<Director>.Instance.StartCoroutine(Capture());
    }

    static IEnumerator Capture()
    {
        yield return new WaitForEndOfFrame();
        Global.tempString = "SAVE";
        Global.tempData = ScreenCapture.CaptureScreenshotAsTexture();
        Messager.Broadcast("OpenUIWindow", "SaveWindow");
    }

    public static void OpenLoad()
    {
        Global.tempString = "LOAD";
        Global.tempData = null;
        Messager.Broadcast("OpenUIWindow", "SaveWindow");
    }
}
