using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Names a row after its label's text, so "click NAME" reaches the row a click on screen would.
/// </summary>
public class RowName : MonoBehaviour
{
    public UILabel label;
    public string prefix;

    void LateUpdate()
    {
        // Renamed every frame, so the name follows the current text: prefix "Q" and text "12" give
        // "Q12". A null prefix gives the text alone.
        name = prefix + label.text;
    }
}

public static partial class Player
{
    /// <summary>
    /// The extras: an Extras window from the title (question archive, CG gallery, scenario replay,
    /// music room, credits), language buttons on the title, and the figures panel and Support bar
    /// on the game window.
    /// </summary>
    static partial void BuildExtras()
    {
        // [SerializeField] fields, as the editor sets them.
        void Set(object target, string field, object value)
        {
            // Only non-public instance fields are found. A wrong name gives a null field and
            // throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
        T Text<T>(T label, string key) where T : Component
        {
            // Returns the same component, so calls can be nested.
            var text = label.gameObject.AddComponent<LoadText>();
            Set(text, "key", key);
            Set(text, "label", label.GetComponent<UILabel>());
            return label;
        }
        GameObject Back(GameObject window)
        {
            Button(window, "Back", "Back", () => Messager.Broadcast("OpenBackWindow"));
            // Each sub-window is hidden after it gets its Back button, which broadcasts
            // "OpenBackWindow".
            window.SetActive(false);
            return window;
        }
        void Open(string window) => Messager.Broadcast("OpenUIWindow", window);

        var title = UI.transform.Find("TitleWindow").gameObject;
        // Child 0 is the caption label that Button made.
        Text(Button(title, "Extras", "Extras", () => Open("ExtrasWindow")).transform.GetChild(0), "Extras");
        Button(title, "English", "English", () => Director.Instance.SetLanguage("English"));
        Button(title, "Chinese", "简体中文", () => Director.Instance.SetLanguage("简体中文"));

        var extras = Back(Window("ExtrasWindow"));
        Button(extras, "Archive", "Questions", () => Open("QuestionWindow"));
        Button(extras, "Gallery", "CG", () => Open("CGWindow"));
        Button(extras, "Replay", "Replay", () => Open("ReplayWindow"));
        Button(extras, "MusicRoom", "Music", () => Open("MusicWindow"));
        Button(extras, "Credits", "Credits", () => Director.Instance.ShowScenario("staff.story"));
        var logo = Child(extras, "Logo").AddComponent<UISprite>();
        Set(logo.gameObject.AddComponent<LoadSprite>(), "key", "logo");

        // Question archive: items cloned per question, a detail with four answer slots.
        var item = Child(Prefabs, "QuestionItem");
        var question = item.AddComponent<QuestionItem>();
        var unlocked = Child(item, "Unlocked");
        // UIButton.current is the button being clicked, so this one lambda serves every cloned
        // item.
        var ask = Button(unlocked, "Button", "", () => UIButton.current.GetComponentInParent<QuestionItem>().OnBtnClick());
        var row = ask.gameObject.AddComponent<RowName>();
        // The template sits under the inactive Prefabs, so only includeInactive true finds the
        // label.
        row.label = ask.GetComponentInChildren<UILabel>(true);
        row.prefix = "Q";
        var red = Child(item, "RedPoint");
        red.AddComponent<UISprite>();
        red.SetActive(false);
        Set(question, "unlocked", unlocked);
        Set(question, "unknowObj", Child(item, "Locked"));
        Set(question, "redPoint", red);
        // Empty until each clone is given its question's id.
        Set(question, "id", "");

        var archive = Child(UI, "QuestionWindow");
        var questions = archive.AddComponent<QuestionWindow>();
        questions.itemPrefab = question;
        questions.grid = Child(archive, "Questions").AddComponent<UIGrid>();
        // Ten items per line.
        questions.grid.maxPerLine = 10;
        questions.detail = Child(archive, "Detail");
        questions.label_id = Label(questions.detail, "QuestionId", "");
        questions.label_topic = Label(questions.detail, "QuestionTopic", "");
        var answers = Child(questions.detail, "Responses").AddComponent<UIGrid>();
        questions.items = Enumerable.Range(1, 4).Select(i =>
        {
            var slot = Child(answers.gameObject, "Response" + i).AddComponent<ResponseShowItem>();
            var changes = Child(slot.gameObject, "Changes" + i);
            Set(slot, "label", Label(slot.gameObject, "Answer" + i, ""));
            Set(slot, "changes", changes);
            Set(slot, "unknow", Text(Label(slot.gameObject, "Unknown" + i, ""), "Unknown").gameObject);
            Set(slot, "grid", answers);
            foreach (var figure in new[] { "vote", "fund", "chaos" })
                Set(slot, figure + "Change", Child(Child(changes, figure + i), "Arrow").AddComponent<UISprite>());
            return (ResponseItem)slot;
        }).ToList();
        Back(archive);

        // CG gallery: two pictures a page, three page toggles.
        var gallery = Child(UI, "CGWindow");
        var cg = gallery.AddComponent<CGWindow>();
        cg.cgSet = Child(gallery, "Pages").AddComponent<ToggledPanels>();
        // Two pictures per page, shared by all three pages.
        Set(cg.cgSet, "items", Enumerable.Range(1, 2).Select(i =>
        {
            var picture = Child(cg.cgSet.gameObject, "CG" + i).AddComponent<CGItem>();
            picture.texture = Child(picture.gameObject, "Picture" + i).AddComponent<UITexture>();
            picture.locked = Text(Label(picture.gameObject, "Locked" + i, ""), "Locked").gameObject;
            return (UIItem)picture;
        }).ToList());
        var pages = Enumerable.Range(1, 3).Select(i =>
        {
            var toggle = Child(cg.cgSet.gameObject, "Page" + i).AddComponent<UIToggle>();
            // Toggles in the same group are exclusive, so one page is on at a time; the first
            // starts on.
            toggle.group = 8;
            return toggle;
        }).ToArray();
        pages[0].value = true;
        Set(cg.cgSet, "toggles", pages);
        Back(gallery);

        // Scenario replay: a script played before can be replayed.
        var replay = Window("ReplayWindow");
        foreach (var scenario in new[] { "Side", "Cg" })
        {
            var entry = Child(replay, scenario).AddComponent<ScenarioItem>();
            // "Side" gives "side.story".
            entry.fileName = scenario.ToLower() + ".story";
            Label(entry.gameObject, scenario + "Title", entry.fileName);
            entry.button = Button(entry.gameObject, "Play" + scenario, "Play", entry.OnBtnClicked);
        }
        Back(replay);

        // Music room: one row per file in NetHard/.
        var track = Child(Prefabs, "NetHardPrefab").AddComponent<NetHardPrefab>();
        track.shadowObj = Child(track.gameObject, "Shadow");
        track.shadowObj.AddComponent<UISprite>();
        track.label1 = Label(track.gameObject, "State", "");
        track.label2 = Label(track.gameObject, "Title", "");
        track.label3 = Label(track.gameObject, "Length", "");
        track.gameObject.AddComponent<RowName>().label = track.label2;
        var music = Window("MusicWindow");
        var panel = music.AddComponent<NetHardPanel>();
        panel.prefab = track;
        panel.grid = Child(music, "Tracks").AddComponent<UIGrid>();
        // The tracks are laid out in one column.
        panel.grid.arrangement = UIGrid.Arrangement.Vertical;
        Back(music);

        // Credits: staff.story opens them; lines come as "Staff" messages ([Message|Staff|text]).
        var credits = Window("CreditsWindow");
        var staff = Child(credits, "Staff").AddComponent<StaffList>();
        staff.label = Label(staff.gameObject, "StaffText", "");
        var listener = credits.AddComponent<MsgListener>();
        listener.list = new[] { "Staff", "StaffRevert" }.Select(e => new MonoListener
        {
            gameEvent = e,
            argsType = sendMessage.Type.String,
            strEv = new UnityEngine.UI.InputField.OnChangeEvent(),
        }).ToList();
        // Index 0 is "Staff" and index 1 is "StaffRevert", in the order of the array above.
        listener.list[0].strEv.AddListener(staff.AddText);
        listener.list[1].strEv.AddListener(staff.Revert);
        Back(credits);

        // The game window's figures panel (shown by Polls) and the Support bar at the top.
        var game = UI.transform.Find("GameWindow").gameObject;
        var figures = Child(game, "Figures").AddComponent<WhoVotePanel>();
        figures.label_app = Label(figures.gameObject, "Approval", "");
        figures.label_fund = Label(figures.gameObject, "Funds", "");
        figures.label_chaos = Label(figures.gameObject, "ChaosRate", "");
        figures.gameObject.SetActive(false);
        // Polls toggles the figures panel.
        Button(game, "Polls", "Polls", () => figures.gameObject.SetActive(!figures.gameObject.activeSelf));
        var bar = Child(game, "SupportBar").AddComponent<OnValueChange>();
        bar.valueName = "Support";
        // The bar's full value is 10000.
        bar.max = 10000;
        bar.content = Child(bar.gameObject, "SupportFill").AddComponent<UISprite>();

        Looks.Add(lines =>
        {
            if (archive.activeInHierarchy)
            {
                var all = archive.GetComponentsInChildren<QuestionItem>();
                lines.Add($"archive: {all.Length} questions, {all.Count(q => q.transform.Find("Unlocked").gameObject.activeSelf)} unlocked");
                foreach (var q in all.Where(q => q.transform.Find("RedPoint").gameObject.activeSelf))
                    lines.Add("red dot Q" + q.GetComponentInChildren<UILabel>().text);
                foreach (var arrow in questions.detail.GetComponentsInChildren<UISprite>())
                    lines.Add($"arrow {arrow.transform.parent.name}: {(arrow.transform.localEulerAngles.z > 90 ? "down" : "up")}");
            }
            foreach (var toggle in pages.Where(t => t.gameObject.activeInHierarchy))
                lines.Add($"page {toggle.name}: {(toggle.value ? "on" : "off")}");
            // The track playing is the one whose title is red.
            foreach (var playing in Object.FindObjectsOfType<NetHardPrefab>().Where(r => r.label2.color == Color.red))
                lines.Add("playing " + playing.label2.text);
            if (staff.gameObject.activeInHierarchy)
                lines.Add($"credits scrolled {staff.transform.localPosition.y:0}");
            // The bar is reported only while it sits below y 0.
            if (bar.gameObject.activeInHierarchy && bar.transform.localPosition.y < 0)
                lines.Add($"bar Support: fill {bar.content.fillAmount:0.##} at y {bar.transform.localPosition.y:0}");
            if (logo.gameObject.activeInHierarchy)
                lines.Add("sprite Logo: " + logo.spriteName);
        });
    }
}
