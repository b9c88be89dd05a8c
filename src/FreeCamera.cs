/*
 * Free-look orthographic camera. Input axes pan it, a left click zooms in on the clicked point and
 * a right click zooms back out. Position and size ease toward their targets each frame, and the
 * target position is clamped to a range that widens as the camera zooms in. Enabling it hides
 * mainCam after 0.15 s, and disabling it shows mainCam again.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
	public float maxSize = 4.5f;
	public float minSize = 2.25f;
    public float speed = 10f;
    public float smooth = 1f;

    public float width, height;
    
    /// <summary>
    /// Target orthographic size. Size clamps it to minSize to maxSize, and Update eases the camera
    /// toward it.
    /// </summary>
    float size = 4.5f;
    
    Vector3[] corners = new Vector3[4];
    Vector3 deltaPos;

	public GameObject mainCam;
    public float minX = 0;
    public float minY = 0;

    /// <summary>
    /// The allowed offset grows as the camera zooms in. With maxSize 4.5, Size 2.25 and width 16,
    /// the extra range is 0.5 * 2.25 * 16 / 4.5 = 4 units beyond minX.
    /// </summary>
    public float MaxX { get { return minX + 0.5f * (maxSize - Size) * width / maxSize; } }
    public float MaxY { get { return minY + 0.5f * (maxSize - Size) * height / maxSize; } }

	float mx, my;
	private Camera cam;
	Vector3 targetPos;

    /// <summary>
    /// Stored unclamped and clamped on each read, so a change of zoom immediately narrows or widens
    /// the reachable area.
    /// </summary>
    Vector3 TargetPos
    {
        get { return new Vector3(Mathf.Clamp(targetPos.x, -MaxX, MaxX), Mathf.Clamp(targetPos.y, -MaxY, MaxY), targetPos.z); }
        set { targetPos = value; }
    }

    public float Size
    {
        get { return size; }
        set {
            if (value > maxSize) value = maxSize;
            if (value < minSize) value = minSize;
            size = value;
        }
    }

    /// <summary>
    /// width and height are the view size in world units, measured between the bottom-left corner
    /// (0) and the top-right corner (2). minX and minY are shifted by the right and top edges.
    /// </summary>
    void Awake()
    {
        TargetPos = transform.position;
        cam = GetComponent<Camera>();
        corners = NGUITools.GetWorldCorners(cam);
        width = corners[2].x - corners[0].x;
        height = corners[2].y - corners[0].y;
        minX -= corners[2].x;
        minY -= corners[2].y;
	}

	void OnEnable()
	{
		Invoke("set", 0.15f);
	}
	
	void set()
	{
		mainCam.SetActive(false);
	}
	
	void OnDisable()
	{
		mainCam.SetActive(true);
	}

	/// <summary>
	/// Panning adds to the current position rather than the target. Easing uses smooth * deltaTime,
	/// so at 60 fps with smooth 1 each frame covers about 1/60 of the remaining gap.
	/// </summary>
	void Update () {

        mx = InputManager.GetAxis("Horizontal");
        my = InputManager.GetAxis("Vertical");
        deltaPos = new Vector3(mx, my, 0) * speed * Time.deltaTime;

        if (deltaPos.sqrMagnitude>0)
        {
            TargetPos = transform.position + deltaPos;
        }

        // A right click also aims at the current position, which cancels any pending pan.
        if (Input.GetMouseButtonDown(1))
        {
            Size = maxSize;
            TargetPos = transform.position;
        }
        if(Input.GetMouseButtonDown(0))
        {
            Size = minSize;
            TargetPos = cam.ScreenToWorldPoint(Input.mousePosition);
        }

        transform.position = Vector3.Lerp(transform.position,TargetPos, smooth * Time.deltaTime);
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, Size, smooth * Time.deltaTime);
    }
}
