/*
 * Runs the press conference screen. It offers question bubbles for the current day and lets the
 * player pick one, then types out the reporter's question and opens the question panel. After an
 * answer is chosen, it plays that answer's debate script and applies its stat changes. Control
 * moves through Messager broadcasts such as "PickQuestions", "ShowPops", "Response", "TextEnds"
 * and the shout events. `activeQuestion`, `activePop` and `currentReporter` carry the pick from
 * OnPopClick into ShowText and ActiveQuestionPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConferencePanel : GamePanelBase
{
    //下面是關閉/打開新載入場景時 執行的功能項目
    private void OnDestroy()
    {
        // The three listeners added in Init last for the panel's whole life, so they are removed
        // only here, on destruction.
        Messager.RemoveListener("Reset", Reset);
        Messager.RemoveListener("PickQuestions", PickQuestions);
        Messager.RemoveListener("RefreshUI", SetUI);
    }
    //一开始取得变数&关联赋值
    public override void Init()
    {
        Messager.AddListener("Reset", Reset);
        Messager.AddListener("PickQuestions", PickQuestions);
        Messager.AddListener("RefreshUI", SetUI);

    }



    /// <summary>
    /// Starts a day over. Only the day banner at Day - 1 stays shown, so Day 2 leaves day[1] on.
    /// Every time icon is lit, both rage sliders go to zero, and the avatar's x returns to 0 while
    /// it keeps its y; the two-argument Vector3 sets z to 0.
    /// </summary>
    private void Reset()
    {
        int index = Day - 1;
        for (int i = 0; i < this.day.Count; i++)
        {
            this.day[i].SetActive(i == index);
        }
        foreach (GameObject item in this.leftTimes)
        {
            item.SetActive(true);
        }
        this.rageSlider.value = 0f;
        this.resultPanel.slider.value = 0;
        this.Trump.transform.localPosition = new Vector3(0f, this.Trump.transform.localPosition.y);
    }
    //显示四个问题选项
    private void PickQuestions()
    {
        // The question id from GetTwitterQuestion goes in first when it is above 0, and random
        // indexes fill the list up to four.
        List<int> indexes = new List<int>();
        int id = Singleton<DataManager>.Instance.PlayerData.GetTwitterQuestion();
        if (id > 0)
        {
            indexes.Add(id);
        }

        while (indexes.Count < 4)
        {
            // Each day draws from its own block of 30. Day 1 gives block 2, so Range(60, 90)
            // returns 60 to 89, and Day 3 gives 0 to 29. Contains skips repeats, including the id
            // added above.
            int block = 3 - GamePanelBase.Day;
            int index = UnityEngine.Random.Range(block * 30, (block + 1) * 30);

            if (!indexes.Contains(index))
                indexes.Add(index);
        }

        indexes.UnSort();

        pops.Clear();
        for (int i = 0; i < questionPops.Count; i++)
        {
            // index and pop are declared inside the loop, so each lambda keeps its own pair rather
            // than the last iteration's values.
            int index = indexes[i];
            UIButton pop = questionPops[i];
            // The bubble stays unclickable until ShowPopsIE has grown every bubble, and clearing
            // onClick stops handlers from earlier rounds from firing too.
            pop.enabled = false;
            pop.onClick.Clear();
            pops.Add(pop);
            EventDelegate.Add(pop.onClick, () => OnPopClick(index, pop));
        }
    }
    //打开时新增监听事件
    public override void AddEvent()
    {
        SetUI();

        // Each handler is removed before it is added, so calling AddEvent again does not stack a
        // second copy.
        Messager.RemoveListener<OrderPrint>("ShowText", ShowText);
        Messager.RemoveListener<Response>("Response", OnResponse);
        Messager.RemoveListener("ShowPops", ShowPops);
        Messager.RemoveListener("MAGA", MakeAmericaGreatAgain);
        Messager.RemoveListener("CHINA", CHINA);
        Messager.RemoveListener("FAKENEWS", FAKENEWS);
        Messager.RemoveListener<string>("NOBODYKNOWS", NOBODYKNOWS);

        Messager.AddListener<OrderPrint>("ShowText", ShowText);
        Messager.AddListener<Response>("Response", OnResponse);
        Messager.AddListener("ShowPops", ShowPops);
        Messager.AddListener("MAGA", MakeAmericaGreatAgain);
        Messager.AddListener("CHINA", CHINA);
        Messager.AddListener("FAKENEWS", FAKENEWS);
        Messager.AddListener<string>("NOBODYKNOWS", NOBODYKNOWS);

    }
    //关闭时取消监听事件
    public override void DelEvent()
    {
        Messager.RemoveListener<OrderPrint>("ShowText", ShowText);
        Messager.RemoveListener<Response>("Response", OnResponse);
        Messager.RemoveListener("ShowPops", ShowPops);

        Messager.RemoveListener("MAGA", MakeAmericaGreatAgain);
        Messager.RemoveListener("CHINA", CHINA);
        Messager.RemoveListener("FAKENEWS", FAKENEWS);
        Messager.RemoveListener<string>("NOBODYKNOWS", NOBODYKNOWS);
    }
    private void SetUI()
    {
        // Brings the screen back in line with the shared stats. The avatar goes to idle, the stage
        // is recentred, every shout overlay is hidden, and the labels are rewritten. The first
        // `times` icons are lit, so times 2 with three icons lights two.
        Trump.state = TrumpState.idle;
        this.stage.Move(0, 0, 1, 1, 0f);
        this.china.gameObject.SetActive(false);
        this.fakenews.gameObject.SetActive(false);
        this.nobody_knows.gameObject.SetActive(false);
        this.label.gameObject.SetActive(false);
        this.better_than_me.gameObject.SetActive(false);
        this.voteLabel.text = Director.PercentFormat("{0}% {1}", GamePanelBase.Support, "Approval Rate");
        // "0,000,000" pads to seven digits with group separators, so a Fund of 1234 shows as
        // $0,001,234.
        this.cashLabel.text = "$" + GamePanelBase.Fund.ToString("0,000,000");
        this.chaosLabel.text = Director.PercentFormat("{0}% {1}", GamePanelBase.Chaos, "Chaos");
        float from = this.rageSlider.value;
        // InverseLerp clamps, so Rage 45 gives 0.45 and Rage 130 gives 1. The tween runs on the
        // Director singleton, so it does not depend on this panel's GameObject staying active.
        float to = Mathf.InverseLerp(0f, 100f, GamePanelBase.Rage);
        MonoSingleton<Director>.Instance.StartCoroutine(Tools.Tween(delegate (float t)
        {
            this.rageSlider.value = t;
        }, from, to, 1f));
        int times = Singleton<DataManager>.Instance.PlayerData.var["times"];
        for (int i = 0; i < this.leftTimes.Count; i++)
        {
            this.leftTimes[i].SetActive(i < times);
        }
    }

    private void ShowPops()
    {
        StartCoroutine(ShowPopsIE());
    }

    /// <summary>
    /// Grows the bubbles one after another, each over about a quarter second. Clicks are turned on
    /// only after the last bubble is fully shown.
    /// </summary>
    IEnumerator ShowPopsIE()
    {
        foreach (UIButton pop in pops)
        {
            pop.gameObject.SetActive(true);
            for (float j = 0f; j < 1.1f; j += Time.deltaTime * 4)
            {
                pop.transform.localScale = new Vector3(1, j, 1);
                yield return null;
            }
        }
        foreach (UIButton pop in pops)
        {
            pop.enabled = true;
        }
    }

    private void OnResponse(Response response)
    {
        this.response = response;
        this.questionPanel.gameObject.SetActive(false);
        // PlayerPrefs keeps, for each question id, the answer ids picked so far. A first pick of
        // answer 7 on an empty record stores "<7><new>", and a repeat pick adds nothing.
        string seen = PlayerPrefs.GetString(response.QustionID, "");
        if (!seen.Contains("<" + response.ID + ">"))
        {
            seen += "<" + response.ID + ">" + "<new>";
            PlayerPrefs.SetString(response.QustionID, seen);
        }
        StartCoroutine(Response());
    }

    IEnumerator Response()
    {
        PlayerData data = Singleton<DataManager>.Instance.PlayerData;
        // Counts answers overall and for the day. The achievement unlocks once the overall count
        // reaches 10.
        data.var["response"] += 1;
        data.var["dayResponse"] += 1;
        if (Singleton<DataManager>.Instance.PlayerData.var["response"] >= 10)
        {
            ISteam.Achievment("ACH_ANSWER_ALL_QUESTIONS");
        }
        // Stat changes wait until this answer's debate script finishes. SetUI then shows the new
        // totals before the result panel opens.
        yield return Singleton<DataManager>.Instance.storyData.Start("Debates/" + this.response.ID + ".debate", "Debates/");
        ISteam.Achievment("ACH_GOOD_PRESIDENT");
        GamePanelBase.Support += this.response.Support;
        GamePanelBase.Chaos += this.response.Chaos;
        GamePanelBase.Fund += this.response.Fund;
        GamePanelBase.Rage += this.response.Rage;
        this.SetUI();
        this.resultPanel.Show(this.response);
    }

    void OnPopClick(int index, UIButton button)
    {
        // The bubble's transform is kept so the reporter's speech appears at its position.
        this.activeQuestion = Singleton<DataManager>.Instance.storyData.questions[index];
        this.activePop = button.transform;

        foreach (UIButton pop in pops)
        {
            pop.gameObject.SetActive(false);
        }
        // The picked bubble leaves pops, so the next ShowPops brings back only the bubbles not yet
        // chosen.
        pops.Remove(button);
        OrderPrint item = new OrderPrint(this.activeQuestion.Topic);
        // The question panel opens when the topic text ends. ActiveQuestionPanel removes this
        // listener, so it fires once per pick.
        Messager.AddListener("TextEnds", ActiveQuestionPanel);
        currentReporter = reporters.Random();
        ShowText(item);
    }

    void ActiveQuestionPanel()
    {
        Messager.RemoveListener("TextEnds", ActiveQuestionPanel);
        this.questionPanel.Set(this.activeQuestion);
    }

    void ShowText(OrderPrint order)
    {
        bool isTrampMode = true;
        // Names starting with "T" go to the avatar, spoken in its rage voice while its state is
        // Rage and placed at responsePos. Any other name, empty included, uses the reporter chosen
        // in OnPopClick and the picked bubble's position.
        if (string.IsNullOrEmpty(order.name) || !order.name.StartsWith("T"))
        {
            isTrampMode = false;
        }
        if (isTrampMode)
        {
            (Trump.state == TrumpState.Rage ? rageTrump : normalTrump).Speak();
        }
        else
        {
            currentReporter.Speak();
        }
        Transform trans = isTrampMode ? responsePos : activePop;
        StartCoroutine(ShowContent(trans.position, order.content));
    }

    [SerializeField]
    Speaker normalTrump;
    [SerializeField]
    Speaker rageTrump;
    [SerializeField]
    List<Speaker> reporters;

    Speaker currentReporter { get; set; }

    IEnumerator ShowContent(Vector3 pos, string content)
    {
        // The bubble starts flat at the target, opens vertically over about a third of a second,
        // and snaps to full size. It hides once DoText has typed the content.
        this.talkPop.transform.localScale = new Vector3(1f, 0f, 0f);
        this.talkPop.transform.position = pos;
        this.talkPop.text = "";
        this.talkPop.gameObject.SetActive(true);
        for (float j = 0f; j < 1f; j += Time.deltaTime * 3)
        {
            this.talkPop.transform.localScale = new Vector3(1, j, 1);
            yield return null;
        }
        this.talkPop.transform.localScale = Vector3.one;
        yield return Director.DoText(this.talkPop, content);
        this.talkPop.gameObject.SetActive(false);
    }

    void CHINA()
    {
        StartCoroutine(Yell(china, "CHINA"));
    }
    public void FAKENEWS()
    {
        StartCoroutine(Yell(fakenews, "FAKENEWS"));
        ISteam.Achievment("ACH_FAKE_NEWS");
    }

    IEnumerator Yell(TweenScale tween, string clipName)
    {
        this.questionPanel.gameObject.SetActive(false);
        this.stage.Move(-300, -200, 1.5f, 1f, 0.5f);
        Trump.state = TrumpState.Rage;
        yield return new WaitForSeconds(1f);
        OrderSE se = new OrderSE(string.Format("[SE:{0}|60]", clipName));
        yield return se.Resume();
        tween.gameObject.SetActive(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        tween.PlayReverse();
        this.stage.Move(0, 0, 1, 1, 0.65f);
        yield return new WaitForSeconds(1f);
        this.SetUI();
        Messager.Broadcast("TaskEnds");
    }

    public void RageUp()
    {
        // The result slider keeps the rage from before the rise, while SetUI tweens the main
        // slider to the new value. With Rage 30, the result slider shows 0.3, Rage becomes 90, and
        // the main slider moves to 0.9.
        resultPanel.slider.value = Mathf.InverseLerp(0f, 100f, GamePanelBase.Rage);
        GamePanelBase.Rage += 60;
        SetUI();
    }

    private void NOBODYKNOWS(string text)
    {
        label.text = text;
        StartCoroutine(NobodyKnows(text));
    }

    IEnumerator NobodyKnows(string text)
    {
        // Pans across three stamps: "NOBODY KNOWS", the given text, then "BETTER THAN ME". It
        // fades all three over about a second and ends with SetUI and TaskEnds.
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        this.stage.Move(300, -100, 1.5f, 1f, 0.5f);
        yield return wait;
        yield return wait;
        yield return Stamp(nobody_knows, "NOBODY KNOWS");
        this.stage.Move(0, 100, 1.5f, 1f, 0.3f);
        yield return wait;
        yield return StampLabel(text);
        this.stage.Move(-300, -100, 1.5f, 1f, 0.3f);
        yield return wait;
        yield return Stamp(better_than_me, "BETTER THAN ME");
        yield return wait;
        this.stage.Move(0, 0, 1, 1, 0.6f);
        for (float i = 1; i >= 0; i -= Time.deltaTime)
        {
            this.label.alpha = i;
            nobody_knows.alpha = i;
            better_than_me.alpha = i;
            yield return null;
        }
        ISteam.Achievment("ACH_NOBODY_KNOWS");
        yield return new WaitForSeconds(0.2f);
        SetUI();
        Messager.Broadcast("TaskEnds");
    }

    private void MakeAmericaGreatAgain()
    {
        StartCoroutine(MAGA());
    }

    IEnumerator MAGA()
    {
        // Stamps the four words one at a time in the shared label, plays the cheer, fades the
        // label, then broadcasts TaskEnds.
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        this.stage.Move(0, -170, 1.5f, 1f, 0.3f);
        yield return wait;
        yield return StampLabel("make");
        yield return StampLabel("America");
        yield return StampLabel("great");
        yield return StampLabel("again");
        OrderSE se = new OrderSE("[SE:cheers|80]");
        yield return se.Resume();
        yield return null;
        this.stage.Move(0, 0, 1, 1, 0.6f);
        for (float i = 1; i >= 0; i -= Time.deltaTime)
        {
            this.label.alpha = i;
            yield return null;
        }
        Messager.Broadcast("TaskEnds");
    }

    IEnumerator StampLabel(string text)
    {
        // The label shows the word in capitals, while the word as passed in is used as the sound
        // name.
        label.text = text.ToUpper();
        yield return Stamp(label, text);
    }

    IEnumerator Stamp(UIRect rect, string sound)
    {
        // Waits for the sound, then fades the rect in from alpha 0 while it shrinks from 1.2 to 1
        // with a cubic ease. This takes about 0.37 seconds, followed by a one-second hold.
        OrderSE se = new OrderSE(string.Format("[SE:{0}|100]",sound));
        yield return se.Resume();
        rect.alpha = 0f;
        rect.transform.localScale = Vector3.one * 1.2f;
        rect.gameObject.SetActive(true);
        for (float i = 0f; i < 1.1f; i += Time.deltaTime * 3)
        {
            rect.alpha = i + 0.2f;
            rect.transform.localScale = Vector3.one * Mathf.Lerp(1.2f, 1, i * i * i);
            yield return null;
        }
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Bubbles still on offer: PickQuestions refills the list, and OnPopClick removes one per pick.
    /// </summary>
    private List<UIButton> pops = new List<UIButton>();
    public FreeRect stage;
    public UILabel voteLabel;
    public UILabel cashLabel;
    public UILabel chaosLabel;
    public UISlider rageSlider;

    public UILabel talkPop;

    public List<GameObject> day;
    public List<GameObject> leftTimes;

    public List<UIButton> questionPops;

    private Transform activePop;

    public Transform responsePos;

    public TweenScale china;
    public TweenScale fakenews;
    public UIRect nobody_knows;
    public UILabel label;
    public UIRect better_than_me;

    public Avatar Trump;

    private Response response;

    private Question activeQuestion;

    public QuestionPanel questionPanel;

    public ResultPanel resultPanel;
}
/// <summary>
/// A voice that plays its clips in turn at 0.5 through "PlayOneShot" and wraps around, so three
/// clips play 0, 1, 2, 0. voices must not be empty.
/// </summary>
[Serializable]
public class Speaker
{
    int index;

    [SerializeField]
    List<AudioClip> voices;

    public void Speak()
    {
        AudioClip clip = voices[index];
        Debug.Log(index + ":" + clip.name);
        Messager.Broadcast("PlayOneShot", clip, 0.5f);
        index++;
        if (index >= voices.Count)
            index = 0;
    }
}
