/*
 * On enable, adds a pooled news button for each twitter entry whose day is at or after the
 * player's "Day" variable and whose News text is non-empty. Clicking a button opens that entry on
 * the phone, and the buttons go back to the pool on disable.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsListPanel : MonoBehaviour
{
    public ItemPanel itemPanel;
    public UIButton buttonOriginal;

    public PhoneSimulator phone;

    void OnEnable()
    {
        int day = Singleton<DataManager>.Instance.PlayerData.var["Day"];
        foreach (Twitter item in Singleton<DataManager>.Instance.storyData.twitters)
        {
            if (item.day >= day && !string.IsNullOrEmpty(item.News))
            {
                SetTopic(item);
            }
        }
        itemPanel.Reposition();
        itemPanel.Resize();
    }

    void OnDisable()
    {
        spawnedBtns.Recycle();
    }

    private void SetTopic(Twitter twitter)
    {
        UIButton btn = PoolManager.Create(buttonOriginal, itemPanel.transform);
        // Pooled buttons keep their old click handlers, so these are cleared to stop a previous
        // entry from opening as well.
        btn.onClick.Clear();
        bool read = Singleton<DataManager>.Instance.PlayerData.twitters.ContainsKey(twitter);
        btn.GetComponent<UILabel>().text = twitter.News;
        // Entries already in the player's read twitters are grey (0.4); unread ones are black.
        btn.defaultColor = read ? new Color(0.4f, 0.4f, 0.4f) : Color.black;
        EventDelegate.Add(btn.onClick, () =>
        {
            phone.ReadNews(twitter);
        });
        spawnedBtns.Add(btn);
    }

    private List<UIButton> spawnedBtns = new List<UIButton>();
}
