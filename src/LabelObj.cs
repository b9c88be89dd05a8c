/*
 * Fills a label-and-button row from a "target|text" string; clicking the row broadcasts the target
 * on the "Select" channel.
 */
using UnityEngine;

public class LabelObj : MonoBehaviour
{

    [System.NonSerialized]
    public bool isVaid = false;
    public UILabel label;
    public UIButton button;
    Collider col;
    void Awake()
    {
        col = GetComponent<Collider>();
    }

    public void Set(string args)
    {
        // An empty argument leaves the row's previous text and click handler untouched.
        if (string.IsNullOrEmpty(args)) { return; }
        isVaid = false;
        string[] s = args.Split('|');
        // Text without a separator is shown as plain, unclickable text; for example "Hello#" shows
        // "Hello" with the button and collider off.
        if (s.Length <= 1)
        {
            label.text = args.Trim('#');
            button.enabled = false;
            col.enabled = false;
            return;
        }
        label.text = $"   {s[1].Trim('#')}";
        // Clearing first keeps one handler per Set call, so reused rows never fire an old target.
        button.onClick.Clear();
        EventDelegate.Add(button.onClick, () =>
        {
            Messager.Broadcast<string>("Select", s[0]);
        });
        button.enabled = true;
        col.enabled = true;
    }
}
