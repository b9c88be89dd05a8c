/*
 * Places an object at a screen-pixel anchor. On enable it waits for Camera.current, then either
 * moves to the anchor's world point or, when autoSet is off, runs the excute delegates. The
 * component destroys itself 2 seconds after enable, so this happens at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pixel_position : MonoBehaviour
{
    public enum Hor
    {
        Left, Right, Center, free
    }

    public enum Ver
    {
        Top, Bottom, Center, free
    }

    public Hor h;
    public int dx;

    public Ver v;
    public int dy;

    [HideInInspector]
    public Vector3 TargetPosition;

    public bool autoSet = true;

    public List<EventDelegate> excute;

    #region Methods

    private IEnumerator Init()
    {
        yield return new WaitUntil(() => Camera.current != null);

        if (autoSet)
        {
            setTarget(setHor(), setVer());
            transform.position = TargetPosition;
        }
        else
        {
            EventDelegate.Execute(excute);
        }
    }

    private void OnEnable()
    {
        StartCoroutine("Init");
        // Only this component is destroyed. If no camera appears within 2 seconds, the coroutine
        // ends with it and nothing is placed.
        Destroy(this, 2f);
    }

    /// <summary>
    /// A free axis keeps the object's current coordinate on that axis. h is tested first, so when
    /// both are free only the horizontal case applies. The free cases build a two-component vector,
    /// so z becomes 0.
    /// </summary>
    private void setTarget(int tx, int ty)
    {
        Vector3 world = Camera.current.ScreenToWorldPoint(new Vector3(tx, ty));
        if (h == Hor.free)
        {
            TargetPosition = new Vector3(transform.position.x, world.y);
        }
        else if (this.v == Ver.free)
        {
            TargetPosition = new Vector3(world.x, transform.position.y);
        }
        else
        {
            TargetPosition = world;
        }
    }

    /// <summary>
    /// Top is height plus dy, Bottom is dy, and Center is half the height plus dy; free gives 0.
    /// </summary>
    private int setVer()
    {
        int result = 0;
        switch (v)
        {
            case Ver.Top:
                result = Screen.height + dy;
                break;

            case Ver.Bottom:
                result = dy;
                break;

            case Ver.Center:
                result = dy + Screen.height / 2;
                break;

            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// With a width of 1920, Right and dx −100 give 1820; Center and dx 0 give 960. free gives 0.
    /// </summary>
    private int setHor()
    {
        switch (h)
        {
            case Hor.Center:
                return dx + Screen.width / 2;

            case Hor.Left:
                return dx;

            case Hor.Right:
                return Screen.width + dx;
        }
        return 0;
    }

    #endregion Methods
}
