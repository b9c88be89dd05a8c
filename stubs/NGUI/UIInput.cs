// Stand-in for the NGUI library's UIInput: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A text field; its value is shown on its label.
/// </summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }
}
