/*
 * A bar bound to one player variable, with fill set to InverseLerp(min, max, value); min 0, max
 * 100 and value 25 give 0.25. When the mouse enters the top 100 pixels, or the variable changes,
 * the bar slides down to y −80 and then moves its fill toward the target. Otherwise it slides back
 * to y 0.
 */
using UnityEngine;

public class OnValueChange : MonoBehaviour
{
    public string valueName;
    public UISprite content;
    public int max;
    public int min;

    private int current;
    private bool show;

    private void OnEnable()
    {
        // current caches the value, and Update compares against it to detect a change.
        current = Singleton<DataManager>.Instance.PlayerData.var[valueName];
        content.fillAmount = Mathf.InverseLerp(min, max, current);
    }

    private void Update()
    {
        if (show)
        {
            if (transform.localPosition.y <= -80)
            {
                current = Singleton<DataManager>.Instance.PlayerData.var[valueName];
                float target = Mathf.InverseLerp(min, max, current);
                if (content.fillAmount == target)
                {
                    show = false;
                    return;
                }
                else
                {
                    // Fill moves 0.02 per second, so going from 0.25 to 0.35 takes 5 seconds. When
                    // it reaches the target, show is cleared.
                    content.fillAmount = Mathf.MoveTowards(content.fillAmount, target, Time.deltaTime * 0.02f);
                }
            }
            else
            {
                // Slides down at 120 units per second; the fill only starts moving once y reaches
                // −80.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0, -80), Time.deltaTime * 120);
            }
        }
        else
        {
            // While Global.control is off, the bar only slides back up, and neither the mouse nor
            // a value change can open it.
            if (Global.control == false)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, Time.deltaTime * 90);
            }
            else
            {
                if (Input.mousePosition.y >= Screen.height - 100)
                {
                    show = true;
                    return;
                }
                // A value change is checked only once the bar is back at y 0 or above.
                if (transform.localPosition.y < 0)
                {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, Time.deltaTime * 90);
                }
                else
                {
                    if (current != Singleton<DataManager>.Instance.PlayerData.var[valueName])
                    {
                        show = true;
                    }
                }
            }
        }
    }
}
