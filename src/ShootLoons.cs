/*
 * Runs the balloon-shooting minigame. Reset hides the balloons, places them below the view and
 * starts a countdown, after which it releases one balloon per second. Each Hit or Miss message
 * counts one finished balloon. When every balloon is done, the result is broadcast on "Select".
 * Clicks spend the shared Loon.bullets count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShootLoons : MonoBehaviour
{
    public List<GameObject> loons;
    public UILabel label;
    public UILabel bot;
    int count = 0;
    int hits = 0;
    bool inGame = false;
    bool click = false;

    void Awake()
    {
        Messager.AddListener("Hit", Hit);
        Messager.AddListener("Miss", Miss);
    }
    private void OnDestroy()
    {
        Messager.RemoveListener("Hit", Hit);
        Messager.RemoveListener("Miss", Miss);
    }

    private void LateUpdate()
    {
        if (click)
        {
            click = false;
            // The decrement runs 0.07 seconds later, so a balloon's OnClick for the same press
            // still sees the bullet before it is spent.
            StartCoroutine(Tools.DelayInvokeToDo(() =>
            {
                Loon.bullets--;
                if (Loon.bullets <= 0)
                {
                    inGame = false;
                }
            }, 0.07f));
        }
        if (inGame && Input.GetButtonDown("Fire1"))
        {
            click = true;
        }
        // Refreshes the bullet counter every frame.
        bot.text = "子弹：" + Loon.bullets;
    }

    void Hit()
    {
        hits++;
        Miss();
    }
    void Miss()
    {
        count++;
        // Each balloon reports exactly once, either hit or missed; with 10 balloons and 8 hits,
        // "8" is broadcast, while 7 hits gives "Lose".
        if (count >= loons.Count)
        {
            inGame = false;
            if (hits < 8)
            {
                Messager.Broadcast("Select", "Lose");
            }
            else
            {
                Messager.Broadcast("Select", hits.ToString());
            }
        }
    }

    public void Reset()
    {
        gameObject.SetActive(true);
        count = 0;
        hits = 0;
        inGame = false;
        click = false;
        // Stops any countdown or release coroutine and pending bullet decrement from a previous
        // round.
        StopAllCoroutines();
        foreach (var item in loons)
        {
            item.SetActive(false);
            item.transform.localPosition = new Vector3(Random.Range(-600, 601), -630);
        }
        StartCoroutine(Restart());
    }

    IEnumerator Restart()
    {
        yield return null;
        // Gives one bullet per balloon.
        Loon.bullets = loons.Count;
        // Starting at 3.99, the cast shows 3, 2 and 1 for about one second each, then "GO!" for
        // the last second.
        for (float timer = 3.99f; timer > 0; timer -= Time.deltaTime)
        {
            if (timer > 1)
            {
                label.text = ((int)timer).ToString();
            }
            else
            {
                label.text = "GO!";
            }
            yield return null;
        }
        label.text = "";
        WaitForSeconds wait = new WaitForSeconds(1f);
        inGame = true;
        foreach (var item in loons)
        {
            item.SetActive(true);
            yield return wait;
        }
    }

}
