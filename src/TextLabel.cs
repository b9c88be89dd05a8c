/*
 * Shows dialogue lines with a typewriter effect and optional voice, and broadcasts "TextEnds" when
 * a line is done. Play takes "ShowText" orders addressed to this GameObject's name and either
 * prints at once or loads a voice clip first. mPrint and PrintPages split long text into pages,
 * and TextDisplay formats, colours and wraps each page. Update counts the shared timer down and
 * ends the line through Skip, while clicks either complete the typing or end the line. A main
 * label keeps history and drives the control panel; a secondary label lowers its voice under the
 * main one's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Serialization;

public class TextLabel : MonoBehaviour, ITyppewriterEffectTarget
    {

        /// <summary>
        /// Backdrop sprite whose alpha follows Config.alpha and whether text is showing.
        /// </summary>
        public UISprite ground;

        public GameObject controlPanel;

        /// <summary>
        /// Used when a speaker name is given: {0} is the speaker and {1} the message; format2 takes
        /// the message alone.
        /// </summary>
        public string format1 = "【{0}】{1}";

        public string format2 = "{0}";

        /// <summary>
        /// Page size in characters; mPrint doubles it for English, so with 100 an English message
        /// of up to 200 characters prints as one page.
        /// </summary>
        public int maxTxt = 100;

        /// <summary>
        /// Seconds the control panel stays up after the text empties.
        /// </summary>
        public float hideDelay = 0.5f;

        [Serializable]
        public class colordiffer : SerializedDict<Color>
        {
        }

        /// <summary>
        /// Marks the primary dialogue label: only it records history, waits for clicks in manual
        /// mode and wraps English text. Secondary labels set mainText to the primary label.
        /// </summary>
        public bool main;

        //副标题！！

        public TextLabel mainText;

        private bool playing;

        private AudioSource VoicePlayer;

        /// <summary>
        /// Typewriter on the same object; Awake points its target back at this label and listens
        /// for its finish.
        /// </summary>
        private TypewriterEffect typer;


        /// <summary>
        /// Set when typing has finished, or when a voiced secondary line shows no text; LeftClick
        /// and PrintPages read it.
        /// </summary>
        private bool finish;

        private UILabel label;

        public string text { get; set; }
        private float hideTimer;
        /// <summary>
        /// Seconds left before the line ends on its own; Play starts it at 5, and TextDisplay or
        /// LoadClip replace it with the read time.
        /// </summary>
        private float timer;

        private float groundTimer;
        void OnEnable()
        {
            if (ground)
            {
                // Eases the backdrop in: with Config.alpha 0.5, a is 0.5 and the lerp factor is
                // 0.75, giving alpha 0.6. Update then applies its own 0.3 scale each frame.
                var a = 1 - Config.alpha;
                ground.alpha = Mathf.Lerp(0f, 0.8f, 1 - a * a);
            }
           
        }

        void Awake()
        {
            typer = GetComponent<TypewriterEffect>();
            // On finish, a main label in manual mode zeroes the timer, so the next click ends the
            // line at once in Skip.
            EventDelegate.Add(typer.onFinished, () =>
            {
                finish = true;
                if (main&& !Config.Auto)
                    timer = 0;
            });
            text = "";
            typer.target = this;
        }


        void Start()
        {
            label = GetComponent<UILabel>();
            VoicePlayer = GetComponent<AudioSource>();
            // Every label receives every broadcast; Play and SkipText act only when the target
            // string equals this GameObject's name.
            Messager.AddListener<string, OrderPrint>("ShowText", Play);
            Messager.AddListener<string>("SkipText", SkipText);
            Messager.AddListener("LeftClick", LeftClick);
            Messager.AddListener("Reset", Reset);
            Messager.AddListener<string>("Select", OnSelect);
            playing = false;
        }

        void OnDestroy()
        {
            Messager.RemoveListener<string, OrderPrint>("ShowText", Play);
            Messager.RemoveListener<string>("SkipText", SkipText);
            Messager.RemoveListener("LeftClick", LeftClick);
            Messager.RemoveListener<string>("Select", OnSelect);
            Messager.RemoveListener("Reset", Reset);
        }

        void Update()
        {
            if (ground)
            {
                // groundTimer is held at 0.2 while there is text and then counts down, so the
                // backdrop stays up for about 0.2 s after the text clears.
                groundTimer = text.Length > 0 ? 0.2f : groundTimer - Time.deltaTime;
                var a = 1 - Config.alpha;
                // With Config.alpha 0.5 the backdrop shows at 0.3 × 0.75 = 0.225.
                ground.alpha = groundTimer > 0 ? Mathf.Lerp(0f, 0.3f, 1 - a * a) : 0f;
            }


            // Clicks in the lowest 85 pixels of the screen are ignored here.
            if (Input.GetMouseButtonDown(0) && Input.mousePosition.y>85)
                LeftClick();

            // While Global.skip is set, LeftClick runs every frame and the rest of Update,
            // including the timer, panel and volume, is bypassed.
            if (Global.skip)
            {
                LeftClick();
                return;
            }

            if (playing)
            {
                // Auto mode and secondary labels end the line when the timer runs out; a main
                // label in manual mode waits for LeftClick instead.
                if (timer < 0)
                {
                    if (Config.Auto || !main)
                        Skip();
                }

                timer -= Time.deltaTime;
            }

            SetPanelVisiablity();
            UpdateVolume();
        }

        void SetPanelVisiablity()
        {
            if (controlPanel == null) return;
            if (text.Length > 0)
            {
                hideTimer = hideDelay;

                // Secondary labels always show the panel while text is up; the main label shows it
                // only when Global.control is set.
                controlPanel.SetActive(Global.control || !main);

                if (Global.control)
                {
                    //主文本用鼠标滚轮打开【回看】
                    if (Input.mouseScrollDelta.y > 0.1f)
                        Messager.Broadcast("OpenUIWindow", "Playback");
                }
            }
            else if (hideTimer > 0)
            {
                hideTimer -= Time.deltaTime;
            }
            else controlPanel.SetActive(false);
        }

        /// <summary>
        /// Only a label with mainText set ducks its voice: it is silent under Global.control, full
        /// when the main label is empty, 0.35 while the main voice plays and 0.6 otherwise. The
        /// volume moves 20% of the way to the target each frame, so going from 1 toward 0.35 it
        /// reaches 0.87 on the next frame.
        /// </summary>
        void UpdateVolume()
        {
            float vol = 1.0f;
            if (mainText != null)
            {
                if (Global.control)
                {
                    vol = 0f;
                }
                else if (string.IsNullOrEmpty(mainText.text))
                {
                    vol = 1f;
                }
                else vol = mainText.VoicePlayer.isPlaying ? 0.35f : 0.6f;
            }

            var targetVolume = vol * Config.soundVolume;
            VoicePlayer.volume = Mathf.Lerp(VoicePlayer.volume, targetVolume, 0.2f);
        }

        /// <summary>
        /// Clears the text and the typewriter but leaves playing and the timer as they are.
        /// </summary>
        void Reset()
        {
            text = "";
            typer.ResetToBeginning();
        }

        /// <summary>
        /// Ends a line in two steps. A call with more than 0.05 s left only shortens the timer to
        /// 0.05 s. The line ends on a call with 0.05 s or less left, such as when Update calls Skip
        /// after the timer drops below zero.
        /// </summary>
        void Skip()
        {
            if (timer > 0.05f)
            {
                timer = 0.05f;
                return;
            }

            Messager.Broadcast("TextEnds", name);
            playing = false;
            return;
        }

        /// <summary>
        /// Ends the line at once without waiting on the timer, then clears it.
        /// </summary>
        void SkipText(string name)
        {
            if (name == this.name)
            {
                Messager.Broadcast("TextEnds", name);
                playing = false;
                Reset();
            }
        }

        void Play(string target, OrderPrint order)
        {
            if (target == name)
            {
                typer.ResetToBeginning();
                finish = false;
                playing = true;
                // A 5 s default covers the wait until a voice clip or TextDisplay sets the real
                // time.
                timer = 5;
                var speaker = order.name;
                var fragments = order.contents;
                string content = "";
                // Strips braces from both ends of each fragment and joins the fragments, so
                // "{Hello}" and "{ there}" give "Hello there".
                for (int i = 0; i < fragments.Length; i++)
                {
                    content += fragments[i].TrimStart('{').TrimEnd('}');
                }


                // Empty content prints nothing and goes straight to Skip.
                if (content.Length > 0)
                {
                    // Read time grows with length: with textSpeed 0.5 the speed is 5 characters
                    // per second, so 20 characters take 0.5 + 4 = 4.5 s.
                    var speed = (0.5f + Config.textSpeed) * 5;
                    float readTime = 0.5f + content.Length / speed;
                    if (main)
                    {
                        Global.His.Add(order);

                        // History keeps the latest 50 orders; once an add passes that count, the
                        // oldest entry is dropped.
                        if (Global.His.Count > 50)
                            Global.His.RemoveAt(0);
                    }     
                    // With no voice file, no AudioSource or while skipping, "Speak" is sent with a
                    // null source and the text prints at once.
                    if (string.IsNullOrEmpty(order.fileName) || VoicePlayer == null || Global.skip)
                    {
                        Messager.Broadcast("Speak", order, (AudioSource) null);
                        // #token# placeholders are replaced by Evaluator, and each backslash
                        // becomes a line break.
                        mPrint(
                            Regex.Replace(content, @"#\S+#", Evaluator, RegexOptions.CultureInvariant).Replace('\\', '\n'),
                            speaker, readTime);
                    }
                    else
                        StartCoroutine(LoadClip(order, content, readTime));
                }
                else
                    Skip();
            }
        }

        /// <summary>
        /// Waits for the voice clip to load, then sets the read time from the clip length: a 1.2 s
        /// clip gives 1.7 s, and since that is under 2 it becomes 2.2 s. Playback starts 0.4 s
        /// after the load callback. A main label prints the text; a secondary label with a clip
        /// shows no text, marks itself finished and waits out the clip time.
        /// </summary>
        private IEnumerator LoadClip(OrderPrint order, string txt, float t)
        {
            AudioClip clip = null;
            ScriptableSingleton<GameDataBase>.Instance.GetVoiceIndex(order.name);
            yield return MonoSingleton<Director>.Instance.LoadClip(order.fileName, "Voice",
                c =>
                {
                    clip = c;
                    t = clip.length + 0.5f;
                    if (t < 2)
                        t += 0.5f;
                    VoicePlayer.clip = clip;
                    StartCoroutine(Tools.DelayInvokeToDo(() => { VoicePlayer.Play(); }, 0.4f));
                });

            Messager.Broadcast("Speak", order, VoicePlayer);
            var content = Regex.Replace(txt, @"#\S+#", Evaluator, RegexOptions.CultureInvariant).Replace('\\', '\n');
            if (main || clip == null)
                mPrint(content, order.name, t);
            else
            {
                text = "";
                finish = true;
                timer = t;
            }
        }


        /// <summary>
        /// Replaces a #token# match with the value of the player variable of that name, or drops
        /// the hashes when no variable matches. Because the pattern is greedy, "#a#,#b#" is one
        /// match with token "a#,#b". That token is split on '#' into "a", "," and "b", and each
        /// known variable among them is replaced.
        /// </summary>
        public static string Evaluator(Match match)
        {
            string token = match.Value.Trim('#');

            if (DataManager.Instance.PlayerData.var.Contains(token))
            {
                return DataManager.Instance.PlayerData.var.Math(token).ToString();
            }

            if (token.Contains("#"))
            {
                string[] pieces = token.Split('#');
                StringBuilder result = new StringBuilder();
                foreach (var piece in pieces)
                {
                    if (DataManager.Instance.PlayerData.var.Contains(piece))
                    {
                        result.Append(DataManager.Instance.PlayerData.var.Math(piece));
                    }
                    else
                    {
                        result.Append(piece);
                    }
                }

                return result.ToString();
            }

            return token;
        }

        /// <summary>
        /// While typing, a click shows the whole text at once. Once typing has finished, the main
        /// label ends through Skip, and a secondary label ends 0.1 s later only when the main label
        /// shows no text.
        /// </summary>
        void LeftClick()
        {
            if (finish)
            {
                if (main)
                    Skip();
                else
                {
                    if (string.IsNullOrEmpty(mainText.text))
                        StartCoroutine(Tools.DelayInvokeToDo(Skip, 0.1f));
                }
            }
            else
            {
                typer.ToTheEnd();
            }
        }

        /// <summary>
        /// Selecting an option stops pending paging, voice loading and delayed Skip calls on this
        /// label.
        /// </summary>
        void OnSelect(string str)
        {
            StopAllCoroutines();
        }


        /// <summary>
        /// An empty message ends the line; English text gets twice the maxTxt limit before it is
        /// paged.
        /// </summary>
        void mPrint(string msg, string name, float t)
        {
            if (msg.Length <= 0)
            {
                Skip();
                return;
            }


            int rate = Config.language == "English" ? 2 : 1;
            if (msg.Length <= maxTxt * rate)
            {
                TextDisplay(msg, name, t);
            }
            else
                StartCoroutine(PrintPages(msg, name, t));
        }


        /// <summary>
        /// Splits a long message and shows the first part, then waits for the timer (in manual mode
        /// for a click) before recursing on the remainder. Time is divided by length, so printing
        /// 30 of 100 chars with t = 10 uses 3 s.
        /// </summary>
        IEnumerator PrintPages(string msg, string name, float t)
        {
            string rest, page;
            if (Config.language == "English")
            {
                int breakAt = 90;
                for (int i = 0; i < msg.Length; i++)
                {
                    char ch = msg[i];

                    // English breaks at the last space within the first 91 chars (a leading space
                    // aside); with no space there, the first 90 chars make the page.
                    if (i > 90) break;
                    if (ch == ' ' && i > 0) breakAt = i;
                }

                page = msg.Substring(0, breakAt);
                rest = msg.Remove(0, breakAt);
            }
            else
            {
                // Other languages: text over twice maxTxt gives a page of maxTxt characters, and
                // shorter text is halved, so with 100 a 250-character message becomes 100, then 75
                // and 75.
                if (msg.Length > maxTxt * 2)
                {
                    page = msg.Substring(0, maxTxt);
                    rest = msg.Remove(0, maxTxt);
                }
                else
                {
                    page = msg.Substring(0, msg.Length / 2);
                    rest = msg.Remove(0, msg.Length / 2);
                }
            }


            float pageTime = t * page.Length / msg.Length;
            TextDisplay(page, name, pageTime);

            // In manual mode the main label's page waits for a click: once typing ends the timer
            // is held up again (Awake zeroed it), so a click only cuts it to 0.05 s in Skip.
            if (main && !Config.Auto)
            {
                yield return new WaitUntil(() => finish);
                timer = float.MaxValue;
            }
            yield return new WaitUntil(() => timer <= 0.1f);

            // The remainder goes back through mPrint, which prints it whole once it fits or pages
            // it again.
            mPrint(rest, name, t - pageTime);
        }


        /// <summary>
        /// Formats one page, sets its colours and line breaks, then stores the text and the timer
        /// that Update counts down.
        /// </summary>
        void TextDisplay(string msg, string name, float t)
        {
            // Names containing "OS" use format2, so no speaker tag is shown.
            if (!string.IsNullOrEmpty(name) && !name.Contains("OS"))
                msg = string.Format(format1, name, msg);
            else
                msg = string.Format(format2, msg);
            typer.ResetToBeginning();
            playing = true;
            finish = false;

            // Text colour comes from the speaker's actor data. Without it, names containing "OS"
            // use the "OS" entry and all others use "default". The top of the gradient lies 70% of
            // the way to white.
            AvatarData actor = ActorDataSet.GetData(name);
            Color textColor;
            if (actor != null) textColor = actor.textColor;
            else
            {
                if (name.Contains("OS")) textColor = ActorDataSet.GetData("OS").textColor;
                else textColor = ActorDataSet.GetData("default").textColor;
            }

            label.gradientBottom = textColor;
            label.gradientTop = Color.Lerp(textColor, Color.white, 0.7f);

            int length = msg.Length;
            if (Config.language == "English")
            {
                if (main)
                {
                    //换行
                    int breakAt = 0, lineLength = 0;
                    for (int i = 0; i < length; i++)
                    {
                        char ch = msg[i];
                        lineLength++;
                        // Wraps main English text at about 90 characters, inserting the break at
                        // the last space seen while that space is not too close to the end, or
                        // before this char when no space was seen since the last break.
                        if (lineLength > 90)
                        {
                            if (breakAt == 0) breakAt = i;
                            msg = msg.Insert(breakAt, '\n'.ToString());
                            lineLength = i - breakAt;
                            breakAt = 0;
                            continue;
                        }

                        if (ch == ' ')
                            if (length - i > (lineLength / 2))
                                breakAt = i;
                    }
                }
            }


            else
            {
                label.overflowMethod = UILabel.Overflow.ResizeFreely;
                // Non-English text over 45 characters with no line break of its own is split into
                // two or three lines. 50 characters get a break at 25, and 90 characters get a
                // break at 30 and then at 60 in the lengthened string. The length includes the
                // speaker tag added by the format.
                if (length > 45 && (msg.IndexOf('\n') < 0))
                {
                    if (length > 68)
                    {
                        msg = msg.Insert(length/3, '\n'.ToString());
                        msg = msg.Insert(2 * length / 3, '\n'.ToString());
                    }
                    else
                        msg = msg.Insert(length/2, '\n'.ToString());
                }
            }

            text = msg;

            timer = t;
        }
    }
