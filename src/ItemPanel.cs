using UnityEngine;

/// <summary>
/// A widget that stacks its children top-down by their widget heights and takes their total
/// height. Every child counts, shown or not, so rows revealed later keep their place.
/// </summary>
public class ItemPanel : UIWidget
{
    public int padding;

    /// <summary>
    /// Places each child below the one before: heights 60 and 40 with padding 10 give y 0 and -70.
    /// </summary>
    public void Reposition()
    {
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.localPosition = new Vector3(child.localPosition.x, -y, child.localPosition.z);
            y += ChildHeight(child) + padding;
        }
    }

    /// <summary>
    /// Sets this widget's height to what Reposition fills, without the last padding.
    /// </summary>
    public void Resize()
    {
        int total = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            total += ChildHeight(transform.GetChild(i)) + (i > 0 ? padding : 0);
        }
        height = total;
    }

    static int ChildHeight(Transform child)
    {
        UIWidget widget = child.GetComponent<UIWidget>();
        return widget != null ? widget.height : 0;
    }
}
