/*
 * Swaps the full-screen background image when a "ShiftStage" message arrives, and unloads or loads
 * additive scenes. Shift calls Prepare, which finds the stage, places its texture on the bottom
 * layer (layer 0) and builds onReset. SetShiftMode then plays the chosen transition, waits on the
 * shared async operation and runs onReset, which moves the new texture onto the surface layer
 * (layer 1). Start must run first: it fills stages, records the UI size and subscribes the message
 * handlers. Scenes loaded later are recorded in the static scenePool. UnLoad empties that pool,
 * and LoadScenes waits while unLoading is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

//--------------------
// USAGE: Replace the texture of UITexture
//--------------------
public class BackGround : MonoBehaviour
{
    /// <summary>
    /// Drives the cover animations. Start sets its time to delay, and TweenCover polls its isBlack
    /// flag.
    /// </summary>
    TweenFillAmount tween = new TweenFillAmount();

    /// <summary>
    /// Cover and Flash run the tween animation, None swaps with no transition, and every other mode
    /// tweens the surface's fill or alpha.
    /// </summary>
    public enum ShiftMode
    {
        None,
        Clockwise,
        Horizontal,
        Vertical,
        AntiClockwise,
        OppsiteHorizontal,
        OppsiteVertical,
        FadeOut,
        Cover, Flash
    }

    /// <summary>
    /// Prepare overwrites this on each shift. SetShiftMode reads it only after its transition ends,
    /// so it runs whichever chain was built last.
    /// </summary>
    System.Action onReset;
    /// <summary>
    /// Length in seconds of the fill and fade tweens, also copied into tween.time.
    /// </summary>
    float delay = 0.85f;
    /// <summary>
    /// Stage cache keyed by name, filled in Start. getStage reads from it but never adds to it.
    /// </summary>
    Dictionary<string, Stage> stages = new Dictionary<string, Stage>();
    ImageSystem imageSystem;

    /// <summary>
    /// Maps a script's mode word to a ShiftMode. Any word not listed gives None. Two different
    /// words both give FadeOut, because DoFillAmount picks the fade direction from which layer has
    /// a texture.
    /// </summary>
    static ShiftMode getMode(string mode)
    {
        if (mode == "时钟") return ShiftMode.Clockwise;
        else if (mode == "横向") return ShiftMode.Horizontal;
        else if (mode == "纵向") return ShiftMode.Vertical;
        else if (mode == "逆时针") return ShiftMode.AntiClockwise;
        else if (mode == "横向反") return ShiftMode.OppsiteHorizontal;
        else if (mode == "纵向反") return ShiftMode.OppsiteVertical;
        else if (mode == "淡出") return ShiftMode.FadeOut;
        else if (mode == "淡入") return ShiftMode.FadeOut;
        else if (mode == "闪回") return ShiftMode.Flash;
        else if (mode == "遮罩") return ShiftMode.Cover;
        return ShiftMode.None;
    }

    /// <summary>
    /// Prepare runs synchronously inside the ShiftStage broadcast, and only the transition runs as
    /// a coroutine.
    /// </summary>
    void Shift(OrderShift order)
    {
        var shiftMode = Prepare(order);
        StartCoroutine(SetShiftMode(shiftMode));
    }

    /// <summary>
    /// Strs[1] is the stage name and Strs[2], if present, is the mode word. With only two items the
    /// mode stays Cover.
    /// </summary>
    ShiftMode Prepare(OrderShift order)
    {
        var next = getStage(order.Strs[1]);
        var current = SceneManager.GetActiveScene();
        var shiftMode = ShiftMode.Cover;
        var bottomAlpha = 0f;
        if (order.Strs.Length > 2)
        {
            shiftMode = getMode(order.Strs[2]);
            // For fill and fade modes the new image on the bottom layer shows beneath the old one
            // only if the surface already has a texture. Otherwise DoFillAmount fades in a copy
            // instead. Cover, Flash and None keep the bottom layer hidden.
            if (shiftMode != ShiftMode.Cover && shiftMode != ShiftMode.Flash &&
                shiftMode != ShiftMode.None)
            {
                bottomAlpha = (surface.mainTexture == null) ? 0 : 1;
            }
        }
        bottom.alpha = bottomAlpha;

        // First action: puts the new texture on the surface as a plain, fully shown sprite and
        // hides the bottom layer again.
        onReset = () =>
        {
            imageSystem.Clear();
            surface.StopAllCoroutines();
            surface.mainTexture = next.texture;
            surface.type = UIBasicSprite.Type.Simple;
            bottom.alpha = 0;
            surface.alpha = 1;
            surface.fillAmount = 1;
        };

        // Captured by the second action. When the stage has no texture they stay at zero and 1,
        // and that action skips them.
        var position = Vector3.zero;
        var scale = 1f;

        if (next.texture != null)
        {
            scale = GetImageScale(order, next, ref position);
        }

        // Gives the surface the same placement the bottom layer got in GetImageScale, so the image
        // does not jump when the layers swap.
        onReset += () =>
        {
            if (next.texture != null)
            {
                surface.MakePixelPerfect();
                imageSystem.GetLayer(1).localPosition = position;
                imageSystem.GetLayer(1).scale = scale;
            }
            surface.alpha = 1;
            surface.fillAmount = 1;
        };

        // Last action: announces the finish, then clears layer 9999 after 1.5 s on that layer's
        // own component, not on this one.
        onReset += () =>
        {
            Messager.Broadcast("ShiftFinish");
            var fade = imageSystem.GetLayer(9999).mono;
            fade.StartCoroutine(Tools.DelayInvokeToDo(() =>
            {
                fade.alpha = 0;
            },1.5f));
        };

        return shiftMode;
    }

    /// <summary>
    /// Loads the texture into the bottom layer, then either takes x, y and scale from order.Float
    /// or scales it to cover the screen. Example: a 1920x1080 design size and a 1280x960 texture
    /// give ratios 1.5 and 1.125. The larger, 1.5, makes the image 1920x1440, which fills the
    /// screen and overflows vertically. In that case position keeps the value passed in.
    /// </summary>
    private float GetImageScale(OrderShift order, Stage next, ref Vector3 position)
    {
        bottom.mainTexture = next.texture;
        bottom.MakePixelPerfect();

        float scale;
        if (order.Float != null && order.Float.Length >= 3)
        {
            position = new Vector3(order.Float[0], order.Float[1]);
            scale = order.Float[2];
        }
        else
        {
            var widthScale = Global.width / (float)next.texture.width;
            var heightScale = Global.height / (float)next.texture.height;
            scale = Mathf.Max(widthScale, heightScale);
        }
        imageSystem.GetLayer(0).localPosition = position;
        imageSystem.GetLayer(0).scale = scale;
        return scale;
    }

    /// <summary>
    /// Layer 1 is the front layer showing the current image, and layer 0 sits behind it.
    /// </summary>
    UITexture surface { get { return imageSystem.GetLayer(1).mono; } }
    UITexture bottom { get { return imageSystem.GetLayer(0).mono; } }

    /// <summary>
    /// Plays the transition for the mode. It then waits on the latest scene operation, so a load
    /// started meanwhile completes before onReset swaps the layers.
    /// </summary>
    IEnumerator SetShiftMode(ShiftMode shiftMode)
    {
        switch (shiftMode)
        {
            case ShiftMode.Clockwise:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Radial360, false);
                break;
            case ShiftMode.AntiClockwise:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Radial360, true);
                break;
            case ShiftMode.Horizontal:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Horizontal, false);
                break;
            case ShiftMode.OppsiteHorizontal:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Horizontal, true);
                break;
            case ShiftMode.Vertical:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Vertical, false);
                break;
            case ShiftMode.OppsiteVertical:
                yield return DoFillAmount(UIBasicSprite.Type.Filled, UIBasicSprite.FillDirection.Vertical, true);
                break;

            case ShiftMode.FadeOut:
                yield return DoFillAmount(UIBasicSprite.Type.Simple, UIBasicSprite.FillDirection.Vertical, true);
                break;

            case ShiftMode.Cover:
                yield return TweenCover(TweenType.Clock);
                break;

            case ShiftMode.Flash:
                yield return TweenCover(TweenType.Flash);
                break;

            // With no transition the swap still waits a frame, so ShiftFinish never comes during
            // the ShiftStage broadcast, before its later listeners (Scene) have subscribed.
            default:
                yield return null;
                break;
        }
        yield return async;
        if (onReset != null)
        {
            onReset();
        }
    }

    /// <summary>
    /// Normally tweens the surface (old image) from 1 to 0, revealing the new one on the bottom
    /// layer. If only the bottom layer has a texture, as on a first image, it copies layer 0 into
    /// layer 99 and tweens that copy from 0 to 1 instead. invert flips the side the fill starts
    /// from.
    /// </summary>
    IEnumerator DoFillAmount(UIBasicSprite.Type type, UIBasicSprite.FillDirection direction, bool invert)
    {
        var surface = this.surface;
        var from = 1f;
        var to = 0f;
        if (surface.mainTexture == null && bottom.mainTexture != null)
        {
            var layer = imageSystem.GetLayer(99);
            layer.Copy(imageSystem.GetLayer(0));
            surface = layer.mono;
            from = 0;
            to = 1;
        }
        surface.type = type;
        surface.fillDirection = direction;
        surface.invert = invert;

        // The Simple type (FadeOut mode) ignores direction, and fillAmount is pinned to 1 so only
        // alpha changes.
        if (type == UIBasicSprite.Type.Simple)
        {
            surface.fillAmount = 1;
            yield return Tools.Tween((t) => surface.alpha = t, from, to, delay);
        }
        else
        {
            surface.alpha = 1;
            yield return Tools.Tween((t) => surface.fillAmount = t, from, to, delay);
        }
        tween.Do(TweenType.FadeOut);
    }

    /// <summary>
    /// Starts a cover animation and finishes once the screen is fully black or the player skips.
    /// isBlack is first polled a frame after the animation starts.
    /// </summary>
    IEnumerator TweenCover(TweenType type)
    {
        surface.type = UIBasicSprite.Type.Simple;
        tween.Do(type);
        yield return null;
        yield return new WaitUntil(() => tween.isBlack || Global.skip);
    }

    /// <summary>
    /// Returns the cached stage, or a new uncached Stage built from the ImageSystem texture. The
    /// texture may be null; a warning is then logged and Prepare skips placing the image.
    /// </summary>
    Stage getStage(string name)
    {
        if (stages.ContainsKey(name)) return stages[name];
        var tex = imageSystem.GetTexture(name);
        var stage = new Stage();
        stage.texture = tex;
        stage.name = name;
        if (tex == null)
        {
            Debug.LogWarning("舞台<" + name + ">没有找到，背景画面可能将无法正确显示");
        }
        return stage;
    }

    /// <summary>
    /// Every scene loaded after Start, keyed by name, so a second load of the same name replaces
    /// the entry. UnLoad unloads exactly these.
    /// </summary>
    static Dictionary<string, UnityEngine.SceneManagement.Scene> scenePool = new Dictionary<string, UnityEngine.SceneManagement.Scene>();
    /// <summary>
    /// The most recent scene load or unload. It is static, so LoadScenes, UnLoad and SetShiftMode
    /// all wait on the same operation.
    /// </summary>
    public static AsyncOperation async = new AsyncOperation();

    /// <summary>
    /// imageSystem must be fetched before the loop, which registers each stage texture with it. The
    /// startup FadeIn comes only after all handlers are subscribed.
    /// </summary>
    private void Start()
    {
        imageSystem = GetComponent<ImageSystem>();
        stages = new Dictionary<string, Stage>();
        foreach (var value in ScriptableSingleton<GameDataBase>.Instance.stageData)
        {
            stages[value.name] = value;
            if(value.texture!= null)
            {
                imageSystem.Add(value.texture);
            }
        }

        SceneManager.sceneLoaded += new UnityAction<UnityEngine.SceneManagement.Scene, LoadSceneMode>((scene, mode) => scenePool[scene.name] = scene);
        GetSize();
        tween.time = this.delay;
        Messager.AddListener<OrderShift>("ShiftStage", Shift);
        Messager.AddListener<TweenType>("DoTweenCoverAnim", tween.Do);
        Messager.AddListener("Reset", UnLoadScenes);
        tween.Do(TweenType.FadeIn);
    }

    /// <summary>
    /// Copies the UIRoot design resolution into Global, which GetImageScale uses for its cover-fit
    /// ratios.
    /// </summary>
    void GetSize()
    {
        var root = GetComponentInParent<UIRoot>();
        Global.width = root.manualWidth;
        Global.height = root.manualHeight;
    }

    public void Dispose()
    {
        Messager.RemoveListener<OrderShift>("ShiftStage", Shift);
        Messager.RemoveListener<TweenType>("DoTweenCoverAnim", tween.Do);
        Messager.RemoveListener("Reset", UnLoadScenes);
    }

    /// <summary>
    /// Handler for "Reset": covers the screen, then unloads the pooled scenes on a coroutine.
    /// </summary>
    void UnLoadScenes()
    {
        tween.Do(TweenType.FadeIn);
        imageSystem.Cover();
        StartCoroutine(UnLoad());
    }

    /// <summary>
    /// True from the first frame of UnLoad until every pooled scene is unloaded. LoadScenes waits
    /// on it.
    /// </summary>
    static bool unLoading = false;
    IEnumerator UnLoad()
    {
        unLoading = true;
        yield return null;
        // Unloads one scene at a time. Each operation is stored in async before being awaited, so
        // other waiters follow the same chain.
        var ie = scenePool.GetEnumerator();
        while (ie.MoveNext())
        {
            async = SceneManager.UnloadSceneAsync(ie.Current.Value);
            yield return async;
        }
        scenePool.Clear();
        imageSystem.Reset();
        Messager.Broadcast("Blur", "0|0");
        Messager.Broadcast("眩晕", "off");
        unLoading = false;
    }

    /// <summary>
    /// Each pass waits for the previous operation, raises progress, then starts its own load. Names
    /// already in scenePool start nothing. With four names, progress reaches 1.0 as the fourth load
    /// starts. The final wait, one more frame and the closing assignment follow.
    /// </summary>
    public static IEnumerator LoadScenes(List<string> sceneNames)
    {
        Global.progress = 0;
        var loaded = 0;
        yield return new WaitWhile(() => unLoading);
        foreach (var filename in sceneNames)
        {
            yield return async;
            Global.progress = (++loaded) * 1f / sceneNames.Count;
            if (!scenePool.ContainsKey(filename))
            {
                async = SceneManager.LoadSceneAsync(filename, LoadSceneMode.Additive);
            }
        }
        ImageSystem.instance.Cover();
        yield return async;
        yield return null;
        Global.progress = 1;
    }
}

/// <summary>
/// An inspector-set message. BroadCast does nothing while send is false. None sends the bare event
/// and String sends args. OrderLine parses args into an order and runs it as a coroutine on the
/// Director.
/// </summary>
[System.Serializable]
public struct sendMessage
{
    public enum Type
    {
        None, String, OrderLine
    }

    public bool send;
    public string _event;
    public Type type;
    public string args;

    public void BroadCast()
    {
        if (send)
        {
            switch (type)
            {
                default:; break;
                case Type.None: Messager.Broadcast(_event); break;
                case Type.String: Messager.Broadcast(_event, args); break;
                case Type.OrderLine:
                    {
                        var order = Order.Factory(args);
                        MonoSingleton<Director>.Instance.StartCoroutine(order.Excute(null));
                        break;
                    }
            }
        }
    }
}
