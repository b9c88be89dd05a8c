/*
 * Component hooks for UI callbacks: Select and CameraMove broadcast str under their own messages,
 * LoadScene skips reloading the active scene, and Inst spawns a prefab as a child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[UnityEngine.DisallowMultipleComponent]
[AddComponentMenu("AVGMaker/Value")]
public class Value : MonoBehaviour
{
    public string str;

    /// <summary>
    /// 选择
    /// </summary>
    public void Select()
    {
        Messager.Broadcast("Select", str);
    }

    public void CameraMove()
    {
        Messager.Broadcast("CameraMove", str);
    }

    public void LoadScene(string str)
    {
        if (SceneManager.GetActiveScene().name != str)
            SceneManager.LoadScene(str);
    }

    public void Inst(GameObject go) { Instantiate(go, transform); }
}
