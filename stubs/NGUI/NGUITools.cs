// Stand-in for the NGUI library's NGUITools: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Helpers for building and measuring the UI.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// Makes a new child object of parent at local zero, scale one, carrying a new T.
    /// </summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// World positions of the camera's view corners: bottom-left, top-left, top-right,
    /// bottom-right, halfway between the near and far planes.
    /// </summary>
    public static Vector3[] GetWorldCorners(Camera cam)
    {
        float z = Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f);
        float w = Screen.width;
        float h = Screen.height;
        return new Vector3[]
        {
            cam.ScreenToWorldPoint(new Vector3(0f, 0f, z)),
            cam.ScreenToWorldPoint(new Vector3(0f, h, z)),
            cam.ScreenToWorldPoint(new Vector3(w, h, z)),
            cam.ScreenToWorldPoint(new Vector3(w, 0f, z)),
        };
    }
}
