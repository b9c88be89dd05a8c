/*
 * Moves a balloon upward with random sideways drift, and reports "Miss" when it leaves the top or
 * "Hit" when it is clicked while bullets remain.
 */
using UnityEngine;

public class Loon : MonoBehaviour
{
    public static int bullets = 10;
    public float speedY;
    float speedX;
    float offsetRight;

    private void Awake()
    {
        // The right bound is within 0.00005 of the 0.1 left bound, so each balloon's horizontal
        // speed random-walks with only a tiny per-balloon bias.
        offsetRight = 0.09995f + Random.value * 0.0001f;
    }

    void Update()
    {
        speedX = Random.Range(speedX - 0.1f, speedX + offsetRight);
        Vector3 step = new Vector3(speedX, speedY);
        transform.localPosition += step;
        // Above 620 local units the balloon counts as escaped.
        if (transform.localPosition.y > 620)
        {
            gameObject.SetActive(false);
            Messager.Broadcast("Miss");
        }
    }

    void OnClick()
    {
        if (bullets > 0)
        {
            gameObject.SetActive(false);
            Messager.Broadcast("Hit");
        }
    }

}
