/*
 * Moves the object it sits on between named poses, each a SingleGroup found in the scene, and
 * swaps an optional mask texture to match the pose and the current Daytime. A "CameraSet" order
 * stops the previous move, then snaps to a pose through Set, eases to it through MoveTo, or plays
 * a group's waypoint sequence through Excute and ExcuteGroup. group holds the current pose that
 * Set applies. dict is built once by TryInit from Awake or Set; Excute and MoveTo rely on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 记录当前镜头的坐标
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("AVGMaker/Tween Target")]
public class TweenTarget : MonoBehaviour
{
    private Dictionary<string, SingleGroup> dict;

    /// <summary>
    /// Optional overlay; when unassigned, Set and DefaultMask only move the object.
    /// </summary>
    [SerializeField]
    UITexture mask;
    [SerializeField]
    CameraMask defaultMask;

    public void Awake()
    {
        TryInit();
    }

    void OnEnable()
    {
        Messager.AddListener<OrderCamera>("CameraSet", Camera);
    }

    void OnDisable()
    {
        Messager.RemoveListener<OrderCamera>("CameraSet", Camera);
    }

    /// <summary>
    /// Camera orders: a position jumps to the pose, a move eases to it over the order's seconds, a
    /// waypoint order runs the pose's group.
    /// </summary>
    void Camera(OrderCamera order)
    {
        // Strs[2] names the pose and Float[0] gives the move's length in seconds; other order
        // types are ignored here.
        if (order.camType == OrderCamera.Type.Position)
            Set(order.Strs[2]);
        else if (order.camType == OrderCamera.Type.Move || order.camType == OrderCamera.Type.Rotine)
        {
            StopAllCoroutines();
            StartCoroutine(order.camType == OrderCamera.Type.Move ? MoveTo(order.Strs[2], order.Float[0]) : Excute(order.Strs[2]));
        }
    }

    /// <summary>
    /// timer counts down from duration, so timer/duration falls from 1 toward 0 and the Lerp runs
    /// from origin to target; with duration 1, at timer 0.75 the pose is a quarter of the way. The
    /// loop ends when under two frames remain and snaps exactly; a null target only waits a frame.
    /// </summary>
    IEnumerator MoveTowards(Transform target, float duration)
    {
        if (target != null)
        {
            // The start pose is copied into a struct, so it stays fixed while transform moves.
            TransInfo origin = transform;
            for (float timer = duration; timer > Time.deltaTime * 2; timer -= Time.deltaTime)
            {
                transform.position = Vector3.Lerp(target.position, origin.position, timer / duration);
                transform.rotation = Quaternion.Lerp(target.rotation, origin.rotation, timer / duration);
                yield return null;
            }
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
        else
        {
            yield return null;
        }
    }

    IEnumerator ExcuteGroup(SingleGroup group)
    {
        // In skip mode the group is applied at once, with no delays and no onArrived call.
        if (Global.skip)
        {
            this.group = group;
            Set();
            yield break;
        }
        yield return new WaitForSeconds(group.delay);
        this.group = group;
        DefaultMask(DataManager.Instance.PlayerData.SceneData.now);
        //多于一组
        if (group.group.Count > 1)
        {
            // With several children, it jumps to the first, then for each later child waits that
            // child's delay, makes it current and eases there over the child's duration. The final
            // Set therefore applies the last child's pose and mask.
            transform.position = group.group[0].transform.position;
            transform.rotation = group.group[0].transform.rotation;
            for (int i = 1; i < group.group.Count; i++)
            {
                yield return new WaitForSeconds(group.group[i].delay);
                this.group = group.group[i];
                yield return StartCoroutine(MoveTowards(group.group[i].transform, group.group[i].duration));
            }
        }
        else if (group.group.Count == 1)
        {
            // A single child is reached over the parent group's duration; a group without children
            // moves to its own transform.
            yield return StartCoroutine(MoveTowards(group.group[0].transform, group.duration));
        }
        else
        {
            yield return StartCoroutine(MoveTowards(group.transform, group.duration));
        }
        EventDelegate.Execute(group.onArrived);
        Set();
    }

    /// <summary>
    /// 通过名称初始化当前的摄像机状态
    /// </summary>
    /// <param name="key">Key.</param>
    public void Set(string key)
    {
        // Stops any running move even for an unknown key, which leaves the current group and pose
        // as they were.
        StopAllCoroutines();
        TryInit();
        if (dict.ContainsKey(key))
        {
            group = dict[key];
            Set();
        }
    }
    /// <summary>
    /// 当前记录的状态立刻执行
    /// </summary>
    public void Set()
    {
        if (group == null)
            return;
        // The pose always applies; the mask changes only when one is assigned, falling back to the
        // default for the time of day when the group has no texture for it.
        transform.position = group.transform.position;
        transform.rotation = group.transform.rotation;
        if (mask == null)
            return;
        var now = DataManager.Instance.PlayerData.SceneData.now;
        Texture tex = group.mask.getTexture(now);
        if (tex == null)
        {
            DefaultMask(now);
            return;
        }
        mask.mainTexture = tex;
    }
    /// <summary>
    /// Current pose, written by Set(key), MoveTo, ExcuteGroup and TryInit.
    /// </summary>
    SingleGroup group;
    /// <summary>
    /// 通过中文名称初始化当前的摄像机状态
    /// </summary>
    private void TryInit()
    {
        if (dict == null)
        {
            dict = new Dictionary<string, SingleGroup>();
            // Indexes every SingleGroup in the scene by name; a duplicate name keeps the last one
            // found. The group named Scene.cameraGroup is applied at once.
            var groups = FindObjectsOfType<SingleGroup>();
            foreach (var item in groups)
            {
                dict[item._name] = item;
                if(item._name==Scene.cameraGroup)
                {
                    group = item;
                    Set();
                }
            }
        }
    }

    void DefaultMask(Daytime now)
    {
        if (mask==null)
        {
            return;
        }
        // Keeps the group's own mask if it is already showing; otherwise shows the default one for
        // the time of day.
        if(group!=null&&group.mask.getTexture(now)==mask.mainTexture)
        {
            return;
        }
        mask.mainTexture = defaultMask.getTexture(now);
    }
    /// <summary>
    /// 执行某个动作
    /// </summary>
    public IEnumerator Excute(string name)
    {
        // An unknown name ends at once without moving.
        if (dict.ContainsKey(name))
        {
            yield return StartCoroutine(ExcuteGroup(dict[name]));
        }
    }
    public IEnumerator MoveTo(string name, float duration)
    {
        if (dict.ContainsKey(name))
        {
            group = dict[name];
            // During the move the default mask shows unless the group's own is already up; Set
            // applies the group's mask on arrival.
            DefaultMask(DataManager.Instance.PlayerData.SceneData.now);
            yield return MoveTowards(dict[name].transform, duration);
            Set();
        }
    }


    public void Clear()
    {
        // Only clears the texture; the next Set or DefaultMask assigns one again.
        if (mask)
        {
            mask.mainTexture = null;
        }
    }
}
/// <summary>
/// Value snapshot of a transform's world position and rotation, made implicitly from any Transform.
/// </summary>
public struct TransInfo
{
    public Vector3 position;
    public Quaternion rotation;
    public static implicit operator TransInfo(Transform transform)
    {
        return new TransInfo()
        {
            position = transform.position,
            rotation = transform.rotation
        };
    }
}
