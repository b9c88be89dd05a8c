using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named camera pose: this object's position and rotation, with the camera mask for each time
/// of day. With entries in group it is a path the camera jumps to the first of and moves through
/// the rest, each after its delay and over its duration.
/// </summary>
[AddComponentMenu("AVGMaker/Single Group")]
public class SingleGroup : MonoBehaviour
{
    /// <summary>
    /// The name TweenTarget finds the pose by.
    /// </summary>
    public string _name;

    public float delay;

    public float duration = 1f;

    public TransGroup group = new List<SingleGroup>();

    public CameraMask mask;

    /// <summary>
    /// Runs when the camera has arrived.
    /// </summary>
    public List<EventDelegate> onArrived = new List<EventDelegate>();
}
