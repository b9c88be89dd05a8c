/*
 * Sets this object's UISprite to the translated name for key. It does so on enable and on each
 * "Language" broadcast, and resizes to pixel size when fit is set.
 */
using UnityEngine;
//显示对应的图片

public class LoadSprite : MonoBehaviour, UIScript
{
    [SerializeField]
    private bool fit = true;
    //输入抬頭
	[SerializeField]
	string key = "";

    private void OnEnable()
    {
        Init();
    }

    private void Awake()
    {
        Messager.AddListener("Language", Init);
    }

    private void OnDestroy()
    {
        Messager.RemoveListener("Language", Init);
    }

    public void Init()
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.spriteName = LanguageManager.GetString(key);
        if (fit)
        {
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// In the editor, this seeds key from the sprite's current name.
    /// </summary>
    private void Reset()
    {
        UISprite sprite = GetComponent<UISprite>();
        key = sprite.spriteName;
    }
}
