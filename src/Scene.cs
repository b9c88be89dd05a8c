/*
 * Ties one scene object and its per-daytime settings to a named Unity scene. When the active scene
 * changes, the object shows only if the new scene's name matches sceneName, and the stored daytime
 * is applied. A "ShiftStage" message arms a one-time "ShiftFinish" handler that decides visibility
 * for stage shifts, and "Reset" destroys the scene object. While the component is enabled it
 * follows "SetDaytime" and re-announces the camera group and date; disabling it applies the
 * alltime settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene : MonoBehaviour
{

    public static string cameraGroup = "";
    public string sceneName;
    public GameObject sceneObj;
    public bool activeOnReset = false;
    public System.Action onReset = null;
    bool active = false;
    public Material skyBox
    {
        set
        {
            RenderSettings.skybox = value;
        }
    }

    private void Awake()
    {
        SceneManager.activeSceneChanged += SceneChange;
        Messager.AddListener<OrderShift>("ShiftStage", Shift);
        Messager.AddListener("Reset", DestroySceneObj);
    }
    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneChange;
        Messager.RemoveListener<OrderShift>("ShiftStage", Shift);
        Messager.RemoveListener("Reset", DestroySceneObj);
    }

    void DestroySceneObj()
    {
        if (sceneObj != null)
        {
            Destroy(sceneObj);
        }
    }

    /// <summary>
    /// Only scenes flagged activeOnReset react. They listen for a single ShiftFinish and then
    /// unsubscribe; the scene shows, and runs onReset, when the shift's stage is this scene.
    /// </summary>
    void Shift(OrderShift order)
    {
        if (activeOnReset)
        {
            // The second string of the order is the stage name compared against sceneName.
            active = order.Strs[1] == sceneName;
            Messager.AddListener("ShiftFinish", OnShiftFinish);
        }
    }
    void OnShiftFinish()
    {
        Messager.RemoveListener("ShiftFinish", OnShiftFinish);
        if (sceneObj != null)
            sceneObj.SetActive(active);
        if (active)
            onReset?.Invoke();
    }

    /// <summary>
    /// The object's own active flag follows the scene name, and the daytime is applied only for the
    /// matching scene.
    /// </summary>
    void SceneChange(UnityEngine.SceneManagement.Scene replaced, UnityEngine.SceneManagement.Scene next)
    {
        if (sceneObj != null)
        {
            sceneObj.SetActive(next.name == sceneName);
        }
        if (next.name == sceneName)
        {
            SetTime(DataManager.Instance.PlayerData.SceneData.now);
        }
    }

    void OnEnable()
    {
        Messager.AddListener<Daytime>("SetDaytime", SetTime);
        // Applies the stored daytime immediately so the settings match before the next
        // "SetDaytime" message.
        SetTime(DataManager.Instance.PlayerData.SceneData.now);
        Messager.Broadcast("SetCamera", cameraGroup);
        Messager.Broadcast("SetDate", new OrderDate(DataManager.Instance.PlayerData.SceneData.date));
    }
    void OnDisable()
    {
        Messager.RemoveListener<Daytime>("SetDaytime", SetTime);
        // Only settings whose time is alltime respond here, because SourandingSetting.Set ignores
        // any other phase.
        foreach (var item in sourandingSettings)
        {
            item.Set(Daytime.alltime);
        }
    }

    public SourandingSetting[] sourandingSettings;

    [ContextMenu("Reset")]
    public void Reset()
    {
        // Index 0 is this object's own Transform, so preSet keeps only its descendants.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        preSet = new Transform[transforms.Length - 1];
        System.Array.Copy(transforms, 1, preSet, 0, preSet.Length);
    }

    public Transform[] preSet;
    public void SetTime(Daytime now)
    {
        foreach (var item in sourandingSettings)
        {
            item.Set(now);
        }
    }

}
