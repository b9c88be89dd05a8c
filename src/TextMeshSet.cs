/*
 * Writes each string received on the key channel into this object's TextMesh.
 */
using UnityEngine;

public class TextMeshSet : MonoBehaviour
{
    public string key;

    private void Awake()
    {
        Messager.AddListener<string>(key, Set);
    }
    private void OnDestroy()
    {
        Messager.RemoveListener<string>(key, Set);
    }

    void Set(string text)
    {
        GetComponent<TextMesh>().text = text;
    }
}
