using System.Reflection;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// The office panel on the game window (shown by "SetPanel" Office) with the phone: its desktop
    /// with the post and news apps, the Back, Home and Quit buttons, the post feed, the news list
    /// and the news page, and the prefabs they fill.
    /// </summary>
    static partial void BuildPhone()
    {
        // The Office panel below expects GameWindow to exist already. Find returns null when it is
        // missing, and this line then throws.
        var game = UI.transform.Find("GameWindow").gameObject;
        // The "Panels" object switches its entries on the "SetPanel" event. Office is its only
        // entry, so it is the only panel this switcher can show.
        var panels = Child(game, "Panels").AddComponent<SetObjects>();
        panels.eventName = "SetPanel";
        var officeGo = Child(panels.gameObject, "Office");
        // Office starts hidden and appears only through "SetPanel".
        officeGo.SetActive(false);
        panels.array = new[] { officeGo };
        var office = officeGo.AddComponent<Office>();
        office.stage = officeGo.transform;
        office.button = Button(officeGo, "TakePhone", "Phone", null);
        // The button has no action of its own. This sender broadcasts "TakePhone" on each click.
        var take = office.button.gameObject.AddComponent<MsgSender>();
        take.sendMessage = new sendMessage { send = true, _event = "TakePhone" };
        EventDelegate.Add(office.button.onClick, take.Send);

        var phoneGo = Child(officeGo, "Phone");
        // The phone starts hidden too. Its apps open through phone.OpenPanel.
        phoneGo.SetActive(false);
        var phone = office.phone = phoneGo.AddComponent<PhoneSimulator>();
        phone.desktop = Child(phoneGo, "Desktop");
        Button(phoneGo, "PhoneBack", "Back", phone.OnBackBtnClick);
        Button(phoneGo, "Home", "○", phone.OnCircleClick);
        Button(phoneGo, "PhoneQuit", "Quit", phone.OnQuitClick);

        // The post feed with its write button, topic list and approval labels.
        var twitter = phone.twitterPanel = Child(phoneGo, "Twitter").AddComponent<TwitterPanel>();
        twitter.gameObject.SetActive(false);
        twitter.itemPanel = Child(twitter.gameObject, "Feed").transform;
        twitter.postBtn = Button(twitter.gameObject, "Write", "Write", twitter.OnWriteTwitterBtnClick).gameObject;
        // It has the same "Write" text as postBtn and starts hidden, so postBtn is the one shown
        // first.
        twitter.disableBtn = Button(twitter.gameObject, "NoPosts", "Write", twitter.OnUnpostBtnClick).gameObject;
        twitter.disableBtn.SetActive(false);
        twitter.sprite_leftTimes = Child(twitter.gameObject, "LeftTimes").AddComponent<UISprite>();
        twitter.sprite_leftTimes.spriteName = "tweet_icon_3";
        twitter.buttonPanel = Child(twitter.gameObject, "Topics");
        twitter.buttonPanel.SetActive(false);
        twitter.buttonParent = Child(twitter.buttonPanel, "TopicList").AddComponent<ItemPanel>();
        twitter.label_current = Label(twitter.gameObject, "Approval", "");
        twitter.label_change = Label(twitter.gameObject, "Change", "");
        // Both labels start fully transparent. A label left with text at alpha 0 appears as
        // "faded" in the look lines.
        twitter.label_current.alpha = twitter.label_change.alpha = 0;
        twitter.color_increase = Color.green;
        twitter.color_decrease = Color.red;
        twitter.topic_btnPrefab = Button(Prefabs, "Topic", "", null);
        var item = Child(Prefabs, "TwitterItem").AddComponent<TwitterItem>();
        // TwitterItem's label fields are set by name, with the child name in each pair. The look
        // lines below search for those child names.
        foreach (var (field, child) in new[] { ("label_content", "Content"), ("label_com", "Comments"), ("label_trans", "Shares"), ("label_fav", "Likes") })
            SetField(item, field, Label(item.gameObject, child, ""));
        SetField(item, "sprite_date", Child(item.gameObject, "Date").AddComponent<UISprite>());
        twitter.twitterPrefab = item;

        // The news list and the page of one news item.
        var list = phone.newsList = Child(phoneGo, "NewsList").AddComponent<NewsListPanel>();
        list.gameObject.SetActive(false);
        list.phone = phone;
        list.itemPanel = Child(list.gameObject, "List").AddComponent<ItemPanel>();
        list.buttonOriginal = Child(Prefabs, "NewsItem").AddComponent<UIButton>();
        list.buttonOriginal.gameObject.AddComponent<UILabel>().color = Color.black;
        var page = phone.newsPanel = Child(phoneGo, "News").AddComponent<NewsPanel>();
        page.gameObject.SetActive(false);
        page.panel = Child(page.gameObject, "Lines").AddComponent<ItemPanel>();
        page.label = Label(Prefabs, "NewsLine", "");

        Button(phone.desktop, "TwitterApp", "Twitter", () => phone.OpenPanel(twitter.gameObject));
        Button(phone.desktop, "NewsApp", "News", () => phone.OpenPanel(list.gameObject));

        Looks.Add(lines =>
        {
            if (twitter.gameObject.activeInHierarchy) lines.Add($"sprite LeftTimes: {twitter.sprite_leftTimes.spriteName}");
            foreach (var post in twitter.itemPanel.GetComponentsInChildren<TwitterItem>())
                lines.Add($"post {post.transform.Find("Content").GetComponent<UILabel>().text}: {post.transform.Find("Date").GetComponent<UISprite>().spriteName}");
            foreach (var news in list.itemPanel.GetComponentsInChildren<UIButton>())
                if (news.defaultColor != Color.black) lines.Add($"read {news.GetComponent<UILabel>().text}");
            foreach (var label in new[] { twitter.label_current, twitter.label_change })
                if (label.gameObject.activeInHierarchy && label.alpha == 0 && label.text != "") lines.Add($"faded {label.name}");
        });
    }

    /// <summary>
    /// Sets a private inspector field, as the editor does.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        // GetField returns null for an unknown name, so a misspelt field throws
        // NullReferenceException here instead of being skipped.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
