// Stand-in for the NGUI library's UIWidget: a small working replacement written from the game's callers.
using UnityEngine;

/// <summary>
/// A drawn rectangle: colour (its alpha is the widget's alpha), size in pixels and draw depth.
/// </summary>
public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected bool mAutoResizeBoxCollider = false;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            mColor.a = value;
        }
    }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            ResizeCollider();
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            ResizeCollider();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>
    /// When on, a BoxCollider on the object takes the widget's size.
    /// </summary>
    public bool autoResizeBoxCollider
    {
        get { return mAutoResizeBoxCollider; }
        set
        {
            mAutoResizeBoxCollider = value;
            ResizeCollider();
        }
    }

    /// <summary>
    /// Snaps the local position to whole pixels; textures also take their picture's size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    void ResizeCollider()
    {
        if (!mAutoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, 0f);
    }
}
