using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stands in for the ResultPanelAppear clip: its end event calls OnAnimatorEnd.
/// </summary>
public class ConferenceClip : MonoBehaviour
{
    public Animator animator;
    public float length = 0.5f;
    float t;

    void Update()
    {
        // Time counts only while the animator is on and in ResultPanelAppear; any other state
        // resets it, so an interrupted clip starts over.
        t = animator.enabled && animator.currentState == "ResultPanelAppear" ? t + Time.deltaTime : 0;
        // With length 0.5 and frames of 0.1 s, the end event fires on the fifth frame.
        if (t < length) return;
        // If the state stays, the event fires again after every further length.
        t = 0;
        // The default options require a receiver; ResultPanel sits on this same object.
        SendMessage("OnAnimatorEnd");
    }
}

public static partial class Player
{
    /// <summary>
    /// The press conference on the game window (shown by "SetPanel" ConferencePanel): the stage with
    /// Trump, the podium and four reporters' pops, the figures, rage slider and stamps, the question
    /// panel and the result panel; "ToNext" selects "Next" for the story's waiting Trigger.
    /// </summary>
    static partial void BuildConference()
    {
        // [SerializeField] fields, as the editor sets them.
        void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        Speaker Speaker(params string[] clips)
        {
            var speaker = new Speaker();
            // Each voice is read from StreamingAssets/Voice/NAME.wav while the scene is built, so
            // a missing file throws.
            Set(speaker, "voices", clips.Select(n => AudioClip.FromWav(n, File.ReadAllBytes($"{Application.streamingAssetsPath}/Voice/{n}.wav"))).ToList());
            return speaker;
        }
        T Hidden<T>(T c) where T : Component
        {
            c.gameObject.SetActive(false);
            return c;
        }
        UILabel At(UILabel label, float x, float y)
        {
            label.transform.localPosition = new Vector3(x, y);
            return label;
        }

        // Needs the game window, made earlier in BuildScene.
        var game = UI.transform.Find("GameWindow").gameObject;
        var go = Child(game, "ConferencePanel");
        go.SetActive(false);
        // A second SetObjects on the game window, driven by "SetPanel"; this one has only the
        // conference panel.
        var panels = game.AddComponent<SetObjects>();
        panels.eventName = "SetPanel";
        panels.array = new[] { go };
        var conference = go.AddComponent<ConferencePanel>();
        // Set finds only non-public instance fields. A wrong name gives a null field and throws.
        Set(conference, "normalTrump", Speaker("trump"));
        Set(conference, "rageTrump", Speaker("trump_rage"));
        Set(conference, "reporters", new List<Speaker> { Speaker("reporter_a"), Speaker("reporter_b") });
        var done = go.AddComponent<MsgSender>();
        // Sends "Select" with the string "Next", the choice the story's waiting Trigger takes.
        done.sendMessage = new sendMessage { send = true, _event = "Select", type = sendMessage.Type.String, args = "Next" };
        go.AddComponent<MsgListener>().list = new List<MonoListener> { new MonoListener { gameEvent = "ToNext", ev = Event(done.Send) } };

        // The stage pans and zooms as a whole: Trump, the podium and the reporters' pops.
        var stage = Child(go, "Stage");
        stage.AddComponent<UIWidget>();
        conference.stage = stage.AddComponent<FreeRect>();
        var trump = Child(stage, "Trump");
        trump.transform.localPosition = new Vector3(-300, -100);
        conference.Trump = trump.AddComponent<Avatar>();
        Set(conference.Trump, "animator", trump.AddComponent<Animator>());
        conference.responsePos = Child(stage, "Podium").transform;
        conference.responsePos.localPosition = new Vector3(0, 100);
        conference.questionPops = Enumerable.Range(1, 4).Select(i =>
        {
            var pop = Hidden(Child(stage, "Pop" + i).AddComponent<QuestionBtn>());
            At(Label(pop.gameObject, "Label", "记者" + i), 0, 0);
            // For i from 1 to 4 the pops sit at x -150, 150, 450 and 750, all at y 200.
            pop.transform.localPosition = new Vector3(-450 + 300 * i, 200);
            return (UIButton)pop;
        }).ToList();
        conference.talkPop = Hidden(Label(stage, "TalkPop", ""));

        // Figures, days, chances left and the stamps.
        conference.voteLabel = At(Label(go, "VoteLabel", ""), -400, 300);
        conference.cashLabel = At(Label(go, "CashLabel", ""), 0, 300);
        conference.chaosLabel = At(Label(go, "ChaosLabel", ""), 400, 300);
        conference.rageSlider = Child(go, "RageSlider").AddComponent<UISlider>();
        conference.day = Enumerable.Range(1, 3).Select(i => Label(go, "Day" + i, $"第{i}天").gameObject).ToList();
        // Only the first day shows at the start.
        conference.day[1].SetActive(false);
        conference.day[2].SetActive(false);
        conference.leftTimes = Enumerable.Range(1, 3).Select(i => Child(go, "Chance" + i).AddComponent<UISprite>().gameObject).ToList();
        TweenScale Yell(string name, string text)
        {
            // The label stays hidden and the tween disabled until played; it grows from zero over
            // 0.3 s.
            var tween = Hidden(Label(go, name, text)).gameObject.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.duration = 0.3f;
            tween.enabled = false;
            return tween;
        }
        conference.china = Yell("China", "CHINA!");
        conference.fakenews = Yell("FakeNews", "FAKE NEWS!");
        conference.nobody_knows = Label(go, "NobodyKnows", "NOBODY KNOWS");
        conference.better_than_me = Label(go, "BetterThanMe", "BETTER THAN ME");
        conference.label = Label(go, "Stamp", "");

        // The question panel: ID, topic, three response slots and the reject button.
        var questions = conference.questionPanel = Hidden(Child(go, "QuestionPanel").AddComponent<QuestionPanel>());
        questions.widget = questions.gameObject.AddComponent<UIWidget>();
        questions.ConferencePanel = conference;
        questions.label_id = Label(questions.gameObject, "QuestionNo", "");
        questions.label_topic = Label(questions.gameObject, "QuestionText", "");
        questions.items = Enumerable.Range(1, 3).Select(i =>
        {
            var option = Child(questions.gameObject, "Option" + i);
            option.AddComponent<UILabel>();
            option.AddComponent<UIButton>();
            return (ResponseItem)option.AddComponent<OptionItem>();
        }).ToList();
        Button(questions.gameObject, "Reject", "假新闻！", questions.Reject);

        // The result panel: the answer, the three figures counting, the feedback rows, Next.
        var result = conference.resultPanel = Hidden(Child(go, "ResultPanel").AddComponent<ResultPanel>());
        var rgo = result.gameObject;
        result.animator = rgo.AddComponent<Animator>();
        // Shares the result panel's object, so OnAnimatorEnd reaches ResultPanel.
        rgo.AddComponent<ConferenceClip>().animator = result.animator;
        result.contaner = rgo.AddComponent<UIWidget>();
        result.label_responce = Label(rgo, "ResponseText", "");
        result.slider = Child(rgo, "ResultRage").AddComponent<UISlider>();
        UIWidget Row(string name, out UILabel value, out UILabel change)
        {
            var row = Child(rgo, name).AddComponent<UIWidget>();
            value = Label(row.gameObject, name + "Value", "");
            change = Label(row.gameObject, name + "Change", "");
            return row;
        }
        result.approvalWidget = Row("SupportRow", out result.label_support, out result.label_support_change);
        result.fundWidget = Row("FundRow", out result.label_fund, out result.label_fund_change);
        result.chaosWidget = Row("ChaosRow", out result.label_chaos, out result.label_chaos_change);
        result.itemPanel = Child(rgo, "Feedback").AddComponent<ItemPanel>();
        UIWidget Feedback(string name)
        {
            // Feedback rows are templates under the inactive Prefabs, each 60 high.
            var row = Child(Prefabs, name).AddComponent<UIWidget>();
            row.height = 60;
            Label(row.gameObject, "Label", "");
            return row;
        }
        result.label_happy = Feedback("Happy");
        result.label_unhappy = Feedback("Unhappy");
        result.color_increase = Color.green;
        result.color_decrease = Color.red;
        result.button_next = Button(rgo, "Next", "继续", null);

        Looks.Add(lines =>
        {
            // Nothing is reported while the conference panel is hidden.
            if (!go.activeInHierarchy) return;
            lines.Add($"trump {conference.Trump.state} at x {trump.transform.localPosition.x:0}");
            lines.Add($"stage at {stage.transform.localPosition} scale {stage.transform.localScale.x:0.##}");
            lines.Add($"slider rage: {conference.rageSlider.value:0.##}");
            // The result slider is reported only while the result panel shows.
            if (rgo.activeInHierarchy) lines.Add($"slider result rage: {result.slider.value:0.##}");
        });
    }
}
