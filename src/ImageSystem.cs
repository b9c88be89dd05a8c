/*
 * Shows game images on stacked NGUI layers, each a UIPanel holding one UITexture that is created
 * on first use for its depth. On Awake it indexes each non-.meta file under the streaming-assets
 * Graphic folder by name without extension, records files inside CG folders as CG entries, and
 * starts caching three named images. "Image" messages pick a layer by depth, set its texture from
 * the cache or Resources, and animate it through RectInfo.Move, while "CLEAR" messages blank most
 * layers. Layers with depth 101 to 199 also get a collider and a click trigger that broadcasts
 * "Select" with the image name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ImageSystem:MonoBehaviour
{
    /// <summary>
    /// Set by both the constructor and Awake, so other classes reach the most recently created or
    /// awakened ImageSystem.
    /// </summary>
    public static ImageSystem instance;

    /// <summary>
    /// One TextureInfo per depth, filled lazily by GetLayer; the key is also the panel's NGUI draw
    /// depth.
    /// </summary>
    private Dictionary<int, TextureInfo> layers = new Dictionary<int, TextureInfo>();
    /// <summary>
    /// GetTexture reads only this cache and Resources, so an image from streaming assets shows only
    /// after LoadImage has cached it.
    /// </summary>
    private Dictionary<string, Texture> cache = new Dictionary<string, Texture>();


    /// <summary>
    /// Maps a file name without extension to its full path with forward slashes; a later file with
    /// the same name overwrites an earlier one.
    /// </summary>
    Dictionary<string, string> paths = new Dictionary<string, string>();
    List<string> loadedPath = new List<string>();

    private List<MoveBetween> blurTextures;
    private Coroutine coroutine;

    public ImageSystem()
    {
        instance = this;
    }

    void Awake()
    {
        instance = this;
        Messager.AddListener<OrderImage>("Image", Image);
        Messager.AddListener("CLEAR", Clear);
        GetCustomerImages();
    }

    /// <summary>
    /// Clears the cache, the path index and the CG list before rescanning, so a second call
    /// rebuilds everything from disk; the three loads finish later as coroutines.
    /// </summary>
    void GetCustomerImages()
    {
        cache.Clear();
        loadedPath.Clear();
        paths.Clear();
        ScriptableSingleton<GameDataBase>.Instance.CG = new List<CGData>();
        GetPath(Application.streamingAssetsPath + "/Graphic/");
        StartCoroutine(LoadImage("default"));
        StartCoroutine(LoadImage("cover"));
        StartCoroutine(LoadImage("s"));
    }

    void GetPath(string dirp)
    {
        if (loadedPath.Contains(dirp))
        {
            return;
        }
        // Backslashes are normalised first so the CG test also matches Windows paths.
        var inCG = dirp.Replace('\\', '/').Contains("/CG/");
        var directory = new DirectoryInfo(dirp);
        var files = directory.GetFileSystemInfos();
        foreach (var item in files)
        {
            var path = item.FullName.Replace('\\', '/');
            if (item is FileInfo)
            {
                var extension = Path.GetExtension(item.FullName);
                if (extension == ".meta") continue;
                // Strips the extension, e.g. "bg01.png" becomes the key "bg01".
                var fileName = item.Name.Remove(item.Name.Length - extension.Length);
                paths[fileName] = path;
                if (inCG)
                {
                    ScriptableSingleton<GameDataBase>.Instance.AddCG(dirp, fileName, path);
                }
            }
            else
            {
                GetPath($"{path}/");
            }
        }
        loadedPath.Add(dirp);
    }

    /// <summary>
    /// A cached name is assigned at once; an indexed name is loaded, cached and assigned when
    /// loading completes; any other name leaves the texture unchanged.
    /// </summary>
    public IEnumerator LoadImage(string name, UITexture texture)
    {
        if (cache.ContainsKey(name))
        {
            texture.mainTexture = cache[name];
        }
        else if (paths.ContainsKey(name))
        {
            yield return Tools.LoadTexture(paths[name], (x) =>
            {
                cache[name] = x;
                texture.mainTexture = x; 
            });
        }
    }

    public IEnumerator LoadImage(string name)
    {
        if (cache.ContainsKey(name)) yield break;
        if (paths.ContainsKey(name))
        {
            yield return Tools.LoadTexture(paths[name], (x) => 
            {
                cache[name] = x;
             });
        }
    }

    void OnDestroy()
    {
        Messager.RemoveListener<OrderImage>("Image", Image);
        Messager.RemoveListener("CLEAR", Clear);
    }

    public Texture GetTexture(string imageName)
    {
        Texture texture = null;
        // Every lookup, including a cache hit, is reported to the game database first.
        ScriptableSingleton<GameDataBase>.Instance.UnLockImage(imageName);
        // A null or empty name returns null; a cache miss falls back to Resources/image/<name>,
        // and only a found texture is cached, so a missing name is retried on each call.
        if (!string.IsNullOrEmpty(imageName) && !cache.TryGetValue(imageName, out texture))
        {
            texture = Resources.Load<Texture>($"image/{imageName}");
            if (texture != null)
            {
                cache[imageName] = texture;
            }
        }
        return texture;
    }

    public void Add(Texture texture)
    {
        cache[texture.name] = texture;
    }

    public TextureInfo GetLayer(int depth)
    {
        if (!layers.ContainsKey(depth))
        {
            var panel = NGUITools.AddChild<UIPanel>(gameObject);
            panel.name = depth.ToString();
            panel.depth = depth;
            layers[depth] = new TextureInfo(NGUITools.AddChild<UITexture>(panel.gameObject));
            // Depths 101 to 199 are the clickable layers; Image relies on their collider and
            // trigger existing.
            if(depth > 100 && depth < 200)
            {
                layers[depth].AddCollider();
            }
        }
        return layers[depth];
    }

    void Image(OrderImage order)
    {
        // order.Float goes to Move as x, y, scale, alpha and optional duration, so it needs at
        // least three values, and clickable layers also read the fourth.
        var depth = order.depth;
        var imageName = order.imageName;
        var layer = GetLayer(depth);
        if (!string.IsNullOrEmpty(imageName))
        {
            var texture = GetTexture(imageName);
            layer.mainTexture = texture;
            if (texture == null)
            {
                // With no texture the layer shrinks to 1 by 1 and a clickable layer's collider to
                // one unit, so no old size stays visible or clickable.
                layer.mono.width = 1;
                layer.mono.height = 1;
                if (depth > 100 && depth < 200)
                {
                    layer.collider.size = Vector3.one;
                }
            } else
            {
                layer.MakePixelPerfect();
            }
            if (depth > 100 && depth < 200)
            {
                var trigger = layer.trigger;
                // A new UnityEvent drops the previous image's listener on this layer before the
                // new one is added.
                trigger.click = new UnityEngine.Events.UnityEvent();
                trigger.click.AddListener(() => StartCoroutine(Tools.DelayInvokeToDo(() => Messager.Broadcast("Select", imageName), 0.1f)));
                // The collider is enabled only when the target alpha is above zero, so a layer
                // fading out cannot be clicked.
                layer.collider.enabled = order.Float[3] > 0;
            }
        }
        // Runs even with an empty image name, so an order can just move or fade the current
        // texture.
        layer.Move(order.Float);
    }

    public void Regular(int layer = 1)
    {
        GetLayer(layer).mono.width = Global.width;
        GetLayer(layer).mono.height = Global.height;
        GetLayer(layer).alpha = 1;
        GetLayer(layer).scale = 1;
        GetLayer(layer).localPosition = Vector3.zero;
    }

    public void Clear()
    {
        foreach (var layer in layers)
        {
            // Layer 1 and layers 9000 and above keep their content; Reset clears every layer.
            if (layer.Key > 1 && layer.Key < 9000)
            {
                layer.Value.Clear();
            }
        }
    }

    public void Reset()
    {
        foreach (var layer in layers)
        {
            layer.Value.Clear();
        }
    }

    public void Cover()
    {
        // Coroutines on layer 9999 are stopped before it is set fully filled and opaque, so a
        // running fade cannot overwrite these values.
        var mono = GetLayer(9999).mono;
        mono.StopAllCoroutines();
        mono.fillAmount = 1;
        mono.alpha = 1;
    }
}

public class TextureInfo : RectInfo<UITexture>
{
    
    public Texture mainTexture
    {
        set { mono.mainTexture = value; }
        get { return mono.mainTexture; }
    }

    /// <summary>
    /// trigger and collider are set only by AddCollider, so they stay null outside depths 101 to
    /// 199.
    /// </summary>
    public Triggers trigger;
    public BoxCollider collider;
    
    public TextureInfo(UITexture mono) : base(mono)
    {
    }

    public override float alpha { get { return mono.alpha; } set { mono.alpha = value; } }

    public override void Reset()
    {
        mono.uvRect = new Rect(0, 0, 1, 1);
        base.Reset();
    }

    /// <summary>
    /// Sizes the widget to the texture's pixel size, or to 100 by 100 when there is no texture.
    /// </summary>
    public void MakePixelPerfect()
    {
        if(mainTexture != null)
        {
            mono.MakePixelPerfect();
        }
        else
        {
            mono.width = 100;
            mono.height = 100;
        }
    }

    public void AddCollider()
    {
        collider = mono.gameObject.AddComponent<BoxCollider>();
        mono.autoResizeBoxCollider = true;
        trigger = mono.gameObject.AddComponent<Triggers>();
    }

    public void Clear()
    {
        // Stopping the widget's coroutines ends any running Move before the layer is hidden; the
        // texture itself is kept.
        mono.StopAllCoroutines();
        mono.uvRect = new Rect(0, 0, 1, 1);
        alpha = 0;
        if (collider) collider.enabled = false;
    }

    public void Copy(TextureInfo info)
    {
        mainTexture = info.mainTexture;
        MakePixelPerfect();
        alpha = info.alpha;
        scale = info.scale;
        localPosition = info.localPosition;
    }
}

public abstract class RectInfo<T> where T : MonoBehaviour
{
    public T mono;
    private float _scale=1;
    /// <summary>
    /// Set by Move and never cleared, so after the first Move every later call stops it and runs
    /// Reset first.
    /// </summary>
    public Coroutine coroutine;

    public RectInfo(T mono)
    {
        this.mono = mono;
    }

    public abstract float alpha { get; set; }

    public virtual Vector3 localPosition { get { return mono.transform.localPosition; } set { mono.transform.localPosition = value; } }

    public float scale
    {
        get
        {
            return _scale;
        }
        set
        {
            mono.transform.localScale = Vector3.one * value;
            _scale = value;
        }
    }

    IEnumerator _Move(params float[] args)
    {
        float startX = localPosition.x;
        float startY = localPosition.y;
        float startScale = scale;
        float startAlpha = alpha;

        // args are x, y, scale, alpha, duration; with a positive duration all four are
        // interpolated each frame, e.g. x from 0 to 100 over 2 seconds is 25 after 0.5 seconds.
        if (args.Length > 4 && args[4] > 0)
        {
            for (float timer = 0; timer < args[4]; timer += Time.deltaTime)
            {
                var t = timer / args[4];
                var x = Mathf.Lerp(startX, args[0], t);
                var y = Mathf.Lerp(startY, args[1], t);
                var s = Mathf.Lerp(startScale, args[2], t);
                var a = Mathf.Lerp(startAlpha, args[3], t);
                localPosition = new Vector3(x, y);
                scale = s;
                alpha = a;
                yield return null;
            }
        }

        // The final values are applied after the loop because the last frame's t stays below 1; z
        // is always set to 0.
        localPosition = new Vector3(args[0], args[1]);
        scale = args[2];

        if (args.Length > 3)
        {
            alpha = args[3];
        }
        else
        {
            // With only three arguments the layer ends fully opaque.
            alpha = 1;
        }
    }

    public void Move(params float[] args)
    {
        if(coroutine != null)
        {
            mono.StopCoroutine(coroutine);
            Reset();
        }
        // The coroutine runs on the widget itself, so TextureInfo.Clear stopping the widget's
        // coroutines also ends it.
        coroutine = mono.StartCoroutine(_Move(args));
    }

    public virtual void Reset()
    {

    }
}

public class MoveBetween:MonoBehaviour
{
    public Vector3 offset1;
    public Vector3 offset2;
    public TextureInfo target;
    public UITexture texture;
    private void Update()
    {
        // Mathf.PingPong(Time.time, 1) rises from 0 to 1 and back every 2 seconds, so the copy
        // drifts between the target plus offset1 and the target plus offset2.
        transform.localPosition = target.localPosition + Vector3.Lerp(offset1,offset2,Mathf.PingPong(Time.time,1));
        texture.mainTexture = target.mainTexture;
        transform.localScale = Vector3.one * target.scale;
        
        // Size is copied every frame so the copy follows MakePixelPerfect or a shrink on the
        // target.
        texture.width = target.mono.width;
        texture.height = target.mono.height;
    }
}
