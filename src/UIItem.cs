using System.Collections;
using UnityEngine;

/// <summary>
/// A piece of UI filled from one argument: Init prepares it, Set shows the argument, Load shows it
/// once what it needs has loaded.
/// </summary>
public abstract class UIItem : MonoBehaviour
{
    public virtual void Init(object args)
    {
    }

    public virtual void Set(object args)
    {
    }

    /// <summary>
    /// Shows the item with args.
    /// </summary>
    public virtual IEnumerator Load(object args)
    {
        gameObject.SetActive(true);
        Set(args);
        yield break;
    }
}

/// <summary>
/// One picture of the CG gallery (a CGData): the picture once the story has shown it, a lock
/// before.
/// </summary>
public class CGItem : UIItem
{
    public UITexture texture;
    public GameObject locked;

    public override void Init(object args)
    {
        texture.mainTexture = null;
    }

    public override IEnumerator Load(object args)
    {
        CGData data = args as CGData;
        gameObject.SetActive(true);
        texture.mainTexture = null;
        locked.SetActive(!data.unlocked);
        texture.gameObject.SetActive(data.unlocked);
        if (data.unlocked)
            yield return Tools.LoadTexture(data.path, t => texture.mainTexture = t);
    }
}
