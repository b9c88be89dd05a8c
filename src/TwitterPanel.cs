/*
 * Shows posts on a phone screen and lets the player post one of the topics still open. Player data
 * maps each topic to a day, with -1 for a topic not yet posted. The panel lists posted topics on
 * enable and offers unposted ones as buttons. Posting one through PushTwitter stores it, adds its
 * item and runs Settle, which updates counters and animates the support change. TwitterItem fills
 * in one post and picks its date sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwitterItem : MonoBehaviour

{
    
    [SerializeField] UISprite sprite_date;
    [SerializeField] UILabel label_content;
    [SerializeField] UILabel label_com, label_trans, label_fav;

    int day = 4;

    public void Set(Twitter twitter)
    {
       // The stored day of this post drives UpdateUI; comment, forward and like counts are random
       // within the topic's ranges and shortened by Tools.GetShort.
       day= DataManager.Instance.PlayerData.twitters[twitter];
       label_content.text = twitter.comment;
       label_com.text = Tools.GetShort(UnityEngine.Random.Range(twitter.minComment, twitter.maxComment));
       label_trans.text = Tools.GetShort(UnityEngine.Random.Range(twitter.minTransmit, twitter.maxTransmit));
       label_fav.text = Tools.GetShort(UnityEngine.Random.Range(twitter.minThumbsUp, twitter.maxThumbsUp));
       UpdateUI();
    }

    public void UpdateUI()
    {
        // daysAgo counts days between the post day and the current Day variable, and it picks the
        // localized sprite name.
        int daysAgo = day - DataManager.Instance.PlayerData.var["Day"];
        // 0 and 1 have their own keys; other values build a key, so 3 gives "tweet_3days_ago".
        if(daysAgo == 0)
            sprite_date.spriteName = LanguageManager.GetString("tweet_just_now");
        else if (daysAgo == 1)
        {
            sprite_date.spriteName = LanguageManager.GetString("tweet_1day_ago");
        }
        else
        {
            sprite_date.spriteName = LanguageManager.GetString($"tweet_{daysAgo}days_ago");
        }
        sprite_date.MakePixelPerfect();
       
    }
    
}

public class TwitterPanel : MonoBehaviour
{
    public Transform itemPanel;
    public GameObject buttonPanel;
    public ItemPanel buttonParent;
    public GameObject postBtn, disableBtn;

    public UISprite sprite_leftTimes;

    public TwitterItem twitterPrefab;
    public UIButton topic_btnPrefab;

    public UILabel label_change, label_current;
    public Color color_increase, color_decrease;

    List<TwitterItem> spawnedItem = new List<TwitterItem>();
    List<UIButton> spawnedBtns = new List<UIButton>();

    public PhoneSimulator phone;
    /// <summary>
    /// Posts left; Init resets it to 3 and Settle lowers it by one per post.
    /// </summary>
    int leftTimes = 3;

    public void Init(PhoneSimulator phone)
    {
        this.phone = phone;
        leftTimes = 3;
    }

    void OnEnable()
    {
        foreach (var v in DataManager.Instance.PlayerData.twitters)
        {
            // Only posted topics get an item.
            if (v.Value == -1) continue;
            PushTwitter(v.Key, false);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        label_current.alpha = 0;
        label_change.alpha = 0;
        PoolManager.Recycle(spawnedItem);
    }


    void RefreshUI()
    {
        // The icon name carries the count left, for example "tweet_icon_2"; at 0 the post button
        // gives way to the disabled one.
        sprite_leftTimes.spriteName = $"tweet_icon_{leftTimes}";
        postBtn.SetActive(leftTimes > 0);
        disableBtn.SetActive(leftTimes <= 0);
        buttonPanel.gameObject.SetActive(false);
    }

    public void ShowButtons(List<Twitter> list)
    {
        Clear();
        buttonPanel.gameObject.SetActive(true);
        foreach (Twitter twitter in list)
        {
            UIButton button = PoolManager.Create(topic_btnPrefab, buttonParent.transform);
            var str = twitter.News;
            // Topic labels are cut to 19 characters in English or 10 otherwise, followed by
            // ".....".
            if (Config.language == "English" && str.Length > 19)
                str = str.Remove(19) + ".....";
            else if (Config.language != "English" && str.Length > 10)
                str = str.Remove(10) + ".....";

            button.GetComponentInChildren<UILabel>().text = str;
            button.onClick.Clear();
            EventDelegate.Add(button.onClick, () => { PushTwitter(twitter, true); });
            spawnedBtns.Add(button);
        }

        buttonParent.Reposition();
        buttonParent.Resize();
    }

    public void Clear()
    {
        PoolManager.Recycle(spawnedBtns);
    }


    void PushTwitter(Twitter twitter, bool change = false)
    {
        if (change)
        {
            DataManager.Instance.PushTwitter(twitter);
            // Stopping coroutines first ends the fade of an earlier post. Settle runs up to its
            // first yield before RefreshUI, so leftTimes is already lowered when the buttons are
            // refreshed.
            StopAllCoroutines();
            StartCoroutine(Settle(twitter));
        }

        TwitterItem item = PoolManager.Create(twitterPrefab, itemPanel);
        item.Set(twitter);
        spawnedItem.Add(item);
        RefreshUI();
    }

    IEnumerator Settle(Twitter twitter)
    {
        // Counts posts in the "twitter" variable; the ninth post unlocks the achievement.
        DataManager.Instance.PlayerData.var["twitter"] += 1;

        if (DataManager.Instance.PlayerData.var["twitter"] >= 9)
        {
            ISteam.Achievment("ACH_WHAT_IS_FACEBOOK");
        }

        phone.canShut = true;
        leftTimes -= 1;
        int support = UnityEngine.Random.Range(twitter.maxSupport, twitter.minSupport);
        // A zero result hides both labels and ends with no support change, achievement or stat.
        if (support == 0)
        {
            label_current.alpha = 0;
            label_change.alpha = 0;
            yield break;
        }

        label_current.alpha = 1;
        DataManager.Instance.PlayerData.var["Support"] += support;

        yield return MonoSingleton<Director>.Instance.ValueChange("Support", support, label_current, label_change, "Approval Rate",
            color_increase, color_decrease);


        // The change stays up for 3 s, then both labels fade out over 0.4 s.
        yield return new WaitForSeconds(3f);
        yield return Tools.Tween(t => { label_change.alpha = label_current.alpha = 1f - t; }, 0.4f, 1f);

        ISteam.Achievment(twitter.achievement);
        ISteam.SetStat("stat_twitter_post", twitter.ID);
    }

    public void OnUnpostBtnClick()
    {
        Messager.Broadcast("Select", "UnPost");
    }

    public void OnWriteTwitterBtnClick()
    {
        List<Twitter> list = new List<Twitter>();
        foreach (var v in DataManager.Instance.PlayerData.twitters)
        {
            if (v.Value == -1)
                list.Add(v.Key);
        }

        // With no unposted topic left, "PostFailed" is broadcast instead of showing buttons.
        if (list.Count == 0)
        {
            Messager.Broadcast("Select", "PostFailed");
            return;
        }

        ShowButtons(list);
    }
}
