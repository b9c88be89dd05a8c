using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// The workshop windows: WorkshopWindow (MyWorkshopPanel: preview list, title, description,
    /// visibility and check toggles, Commit, status, preview picture) and ViewWindow (ViewPanel:
    /// search box and button, status, a grid of UGCItem cards from an inactive prefab), opened from
    /// the title window; lines for toggles, a disabled Commit, and Steam achievements and stats.
    /// </summary>
    static partial void BuildSteam()
    {
        UIInput Field(GameObject parent, string name)
        {
            var input = Child(parent, name).AddComponent<UIInput>();
            input.label = input.gameObject.AddComponent<UILabel>();
            return input;
        }
        UIToggle Toggle(GameObject parent, string name, int group)
        {
            var toggle = Child(parent, name).AddComponent<UIToggle>();
            // Toggles sharing a non-zero group are exclusive, so only one of Private, FriendsOnly
            // and Public is on. Group 0 leaves a toggle on its own.
            toggle.group = group;
            return toggle;
        }
        // [SerializeField] fields, as the editor sets them.
        void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        var window = Window("WorkshopWindow");
        window.SetActive(false);
        var panel = window.AddComponent<MyWorkshopPanel>();
        var submit = panel.submitPanel = Child(window, "SubmitPanel");
        panel.dropdown = Child(submit, "PreviewList").AddComponent<UIPopupList>();
        panel.dropdown.gameObject.AddComponent<UILabel>();
        // UIPopupList.current is the list raising onChange, and its value names the chosen
        // preview.
        EventDelegate.Add(panel.dropdown.onChange, () => panel.SetPreview(UIPopupList.current.value));
        panel.preview = Child(submit, "Preview").AddComponent<UITexture>();
        panel.inputField = Field(submit, "Title");
        panel.descField = Field(submit, "Description");
        panel.toggle_private = Toggle(submit, "Private", 1);
        panel.togger_friendonly = Toggle(submit, "FriendsOnly", 1);
        panel.toggle_public = Toggle(submit, "Public", 1);
        panel.toggle_check = Toggle(submit, "Check", 0);
        panel.cmtBtn = Button(submit, "Commit", "Submit", panel.UpdateWorkshop);
        panel.displayText = Label(submit, "Status", "");
        Button(window, "Back", "Back", () => Messager.Broadcast("OpenBackWindow"));

        // The card prefab is inactive: UGCItem shows a card once its picture has loaded.
        var card = Child(Prefabs, "UGCItem");
        card.SetActive(false);
        var item = card.AddComponent<UGCItem>();
        item.title = Label(card, "CardTitle", "");
        item.athor = Label(card, "Author", "");
        item.sizeLabel = Label(card, "Size", "");
        item.desc = Label(card, "CardDescription", "");
        item.voteUp = Label(card, "VotesUp", "");
        item.voteDown = Label(card, "VotesDown", "");
        item.toggle_voteUp = Button(card, "VoteUp", null, null);
        item.toggle_voteDown = Button(card, "VoteDown", null, null);
        item.voteUp_mark = Label(card, "UpMark", "voted up").gameObject;
        item.voteDown_mark = Label(card, "DownMark", "voted down").gameObject;
        // Both vote marks start hidden.
        item.voteUp_mark.SetActive(false);
        item.voteDown_mark.SetActive(false);
        item.toggle_subscribe = Toggle(card, "Subscribe", 0);
        item.texture = Child(card, "Picture").AddComponent<UITexture>();

        var view = Window("ViewWindow");
        view.SetActive(false);
        var viewPanel = view.AddComponent<ViewPanel>();
        // These names must match ViewPanel's non-public fields. For an unknown name GetField
        // returns null, and SetValue throws.
        Set(viewPanel, "input", Field(view, "Search"));
        Set(viewPanel, "displayText", Label(view, "Status", ""));
        Set(viewPanel, "grid", Child(view, "Grid").AddComponent<UIGrid>());
        Set(viewPanel, "itemPrefab", card);
        Button(view, "SearchButton", "Search", viewPanel.Search);
        Button(view, "Back", "Back", () => Messager.Broadcast("OpenBackWindow"));

        var title = UI.transform.Find("TitleWindow").gameObject;
        // The window name must match the one given to Window above.
        Button(title, "Workshop", "Workshop", () => Messager.Broadcast("OpenUIWindow", "WorkshopWindow"));
        Button(title, "ViewWorkshop", "Browse Workshop", () => Messager.Broadcast("OpenUIWindow", "ViewWindow"));

        Looks.Add(lines =>
        {
            foreach (var toggle in Object.FindObjectsOfType<UIToggle>())
                if (toggle.GetComponentInParent<MyWorkshopPanel>() != null || toggle.GetComponentInParent<ViewPanel>() != null)
                    lines.Add($"toggle {toggle.name}: {(toggle.value ? "on" : "off")}");
            // This is reported only while the workshop panel is shown.
            if (panel.gameObject.activeInHierarchy && !panel.cmtBtn.enabled)
                lines.Add("button Commit: disabled");
            if (SteamUserStats.Achievements.Count > 0)
                lines.Add("steam achievements: " + string.Join(", ", SteamUserStats.Achievements.OrderBy(a => a)));
            foreach (var stat in SteamUserStats.Stats.OrderBy(s => s.Key))
                lines.Add($"steam stat {stat.Key}: {stat.Value}");
        });
    }
}
