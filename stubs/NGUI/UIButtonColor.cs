// Stand-in for the NGUI library's UIButtonColor: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// Button state (normal, disabled) tinting the widget on the same object.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled,
    }

    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);

    [SerializeField] protected State mState = State.Normal;
    [SerializeField] protected Color mDefaultColor = Color.white;
    [SerializeField] protected bool mHasDefault = false;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    /// <summary>
    /// Colour of the widget in the Normal state; at first the widget's own colour.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            TakeDefault();
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mHasDefault = true;
            if (mState == State.Normal) Tint(value);
        }
    }

    /// <summary>
    /// Normal shows the default colour and Disabled the disabled colour.
    /// </summary>
    public virtual void SetState(State state, bool immediate)
    {
        TakeDefault();
        mState = state;
        if (state == State.Normal) Tint(mDefaultColor);
        else if (state == State.Disabled) Tint(disabledColor);
    }

    void TakeDefault()
    {
        if (mHasDefault) return;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
        mHasDefault = true;
    }

    void Tint(Color c)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = c;
    }
}
