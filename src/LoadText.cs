/*
 * Fills the linked UILabel with the translation for key on Awake and on each "Language" broadcast.
 */
using UnityEngine;
//載入翻譯文字
[DisallowMultipleComponent]
public class LoadText : MonoBehaviour, UIScript
{
    //綁UILabel元件 讀取text
    [SerializeField]
    string key = "";

    [SerializeField]
    UILabel label;

	private void Awake()
    {
        Messager.AddListener("Language", Init);
        Init();
    }

    private void OnDestroy()
    {
        Messager.RemoveListener("Language", Init);
    }

    public void Init()
	{
        if (label)
        {
            label.text = LanguageManager.GetString(key);
        }
	}

    private void Reset()
    {
        label = GetComponent<UILabel>();
        // Keeps the label text up to the first '/', trimmed, so " Start / Begin" gives "Start".
        key = label.text.Trim().Split('/')[0].Trim();
    }
}
