// The start: a console program standing in for the Unity player. It builds in code the objects the
// game's scene would hold, with their inspector fields set as the editor would, then runs the frame
// loop on commands read from standard input and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Player
{
    /// <summary>
    /// The UI root (NGUI's UIRoot with the picture layers, the stage and the windows).
    /// </summary>
    public static GameObject UI;

    /// <summary>
    /// Holds the prefabs: inactive, so the templates themselves never run.
    /// </summary>
    public static GameObject Prefabs;

    static List<string> shown = new List<string>();

    public static void Main(string[] args)
    {
        Boot(null);
        Play(Console.In, Console.Out);
    }

    /// <summary>
    /// Points the engine at this repository's Assets (saves under Saves/ unless a folder is given),
    /// builds the scene and runs the first frames.
    /// </summary>
    public static void Boot(string saveFolder)
    {
        var root = Directory.GetCurrentDirectory();
        while (root != null && !Directory.Exists(root + "/Assets/StreamingAssets"))
            root = System.IO.Path.GetDirectoryName(root);
        root = root ?? System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(SourceFile()));
        Application.dataPath = root.TrimEnd('/') + "/Assets";
        Application.persistentDataPath = saveFolder ?? root.TrimEnd('/') + "/Saves";
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineLoop.Reset();
        // As in a new process, the game's static pool starts empty (its objects went with the reset).
        var poolField = typeof(PoolManager).GetField("pool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        ((System.Collections.IDictionary)poolField.GetValue(null)).Clear();
        Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
        BuildScene();
        EngineLoop.Run(0.5f);
        shown = Screen();
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string file = "") => file;

    /// <summary>
    /// Runs one command per line until "quit" or the end of input, printing the changes after each.
    /// </summary>
    public static void Play(TextReader input, TextWriter output)
    {
        foreach (var line in shown) output.WriteLine("  " + line);
        string command;
        while ((command = input.ReadLine()) != null)
        {
            output.WriteLine("> " + command);
            if (!Do(command, output)) break;
            var now = Screen();
            foreach (var line in shown.Except(now)) output.WriteLine("- " + line);
            foreach (var line in now.Except(shown)) output.WriteLine("+ " + line);
            shown = now;
        }
    }

    /// <summary>
    /// One command; false on quit.
    /// </summary>
    public static bool Do(string command, TextWriter output)
    {
        var words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "click":
                var go = Clickable(string.Join(" ", words.Skip(1)));
                if (go == null) output.WriteLine("no object " + string.Join(" ", words.Skip(1)));
                else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                EngineLoop.Run(0.1f);
                break;
            case "mouse":
                Input.PressMouse(words.Length > 1 ? int.Parse(words[1]) : 0);
                EngineLoop.Run(0.1f);
                break;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0, float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                EngineLoop.Run(0.1f);
                break;
            case "point":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                EngineLoop.Run(0.1f);
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                EngineLoop.Run(0.1f);
                break;
            case "key":
                if (Enum.TryParse(words[1], true, out KeyCode key)) Input.PressKey(key);
                else output.WriteLine("no key " + words[1]);
                EngineLoop.Run(0.1f);
                break;
            case "type":
                var field = Find(words[1]);
                if (field == null) output.WriteLine("no object " + words[1]);
                else field.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
                EngineLoop.Run(0.1f);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "story":
                MonoSingleton<Director>.Instance.ShowScenario(words[1] + (words.Length > 2 ? " " + words[2] : ""));
                EngineLoop.Run(0.1f);
                break;
            case "look":
                if (words.Length > 1) LookAt(string.Join(" ", words.Skip(1)), output);
                else foreach (var line in Screen()) output.WriteLine("  " + line);
                break;
            default:
                output.WriteLine("commands: click NAME[#N], mouse [BUTTON], scroll Y, point X Y, axis NAME VALUE, key CODE, type NAME TEXT, wait SECONDS, look [NAME], story FILE, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// The active object of that name (or path a/b), the last made first.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Object.FindObjectsOfType<Transform>().Reverse()
            .Where(t => t.name == name || PathOf(t).EndsWith("/" + name))
            .Select(t => t.gameObject).FirstOrDefault();
    }

    /// <summary>
    /// What a click reaches, as NGUI delivers it: an active object of that name (or path) whose
    /// collider, if it has one, is on; the last made, or with NAME#N the Nth in the order made.
    /// </summary>
    static GameObject Clickable(string name)
    {
        var hash = name.LastIndexOf('#');
        int n = 0;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Remove(hash);
        var all = Object.FindObjectsOfType<Transform>()
            .Where(t => (t.name == name || PathOf(t).EndsWith("/" + name)) && (t.GetComponent<Collider>()?.enabled ?? true))
            .Select(t => t.gameObject).ToList();
        return n > 0 ? all.ElementAtOrDefault(n - 1) : all.LastOrDefault();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// What shows now: labels' text, textures with their layer and alpha, buttons, sounds playing.
    /// </summary>
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (var label in Object.FindObjectsOfType<UILabel>())
            if (label.enabled && label.alpha > 0 && !string.IsNullOrEmpty(label.shownText))
                lines.Add($"label {label.name}: {label.shownText.Replace("\n", "\\n")}");
        foreach (var texture in Object.FindObjectsOfType<UITexture>())
            if (texture.enabled && texture.mainTexture != null && texture.alpha > 0)
                lines.Add($"texture {texture.name}: {texture.mainTexture.name} alpha {texture.alpha:0.##} at {texture.transform.localPosition} scale {texture.transform.localScale}");
        foreach (var button in Object.FindObjectsOfType<UIButton>())
            lines.Add($"button {button.name}");
        foreach (var source in Object.FindObjectsOfType<AudioSource>())
            if (source.isPlaying && source.clip != null)
                lines.Add($"sound {source.name}: {source.clip.name} volume {source.volume:0.##}{(source.loop ? " loop" : "")}");
        foreach (var look in Looks) look(lines);
        return lines;
    }

    /// <summary>
    /// More of what shows, added by the other parts of the scene (Scene*.cs).
    /// </summary>
    public static List<Action<List<string>>> Looks = new List<Action<List<string>>>();

    /// <summary>
    /// What "look NAME" tells of a component, added by the other parts of the scene (Scene*.cs).
    /// </summary>
    public static List<Func<Component, string>> Describers = new List<Func<Component, string>>();

    /// <summary>
    /// One object's state: active, pose and what its components hold.
    /// </summary>
    static void LookAt(string name, TextWriter output)
    {
        var go = Find(name) ?? GameObject.Find(name);
        if (go == null) { output.WriteLine("no object " + name); return; }
        var t = go.transform;
        output.WriteLine($"  {PathOf(t)} active {go.activeInHierarchy} position {t.localPosition} rotation {t.localEulerAngles} scale {t.localScale}");
        foreach (var c in go.GetComponents<Component>())
            output.WriteLine("  " + c.GetType().Name + Describe(c));
    }

    static string Describe(Component c)
    {
        return string.Concat(Describers.Select(d => d(c)));
    }

    // ---- building the scene ----

    /// <summary>
    /// The objects the game's scene holds; each Scene*.cs file adds its part.
    /// </summary>
    static void BuildScene()
    {
        Looks.Clear();
        Describers.Clear();
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        Object.DontDestroyOnLoad(Prefabs);

        var director = Child(Prefabs, "Director");
        director.AddComponent<Director>();
        var main = new GameObject("GameMain");
        main.SetActive(false);
        var gameMain = main.AddComponent<GameMain>();
        gameMain.steam = true;
        gameMain.inputMode = Platform.Standalone;
        gameMain.objs = new List<InitObject> { new InitObject { init = true, dontDestory = true, prefab = director } };

        UI = new GameObject("UI Root");
        UI.SetActive(false);
        UI.AddComponent<UIRoot>();
        UI.AddComponent<UIWindowManager>();
        UI.AddComponent<ImageSystem>();
        UI.AddComponent<BackGround>();

        var title = Window("TitleWindow");
        Button(title, "NewGame", "New Game", () => DataManager.Instance.NewGame());

        var game = Window("GameWindow");
        game.SetActive(false);
        var mainText = Dialogue(game, "mainText");
        mainText.main = true;
        var topText = Dialogue(game, "topText");
        topText.mainText = mainText;

        // The main label's control panel (shown with its text): Skip sends "SkipStory".
        mainText.controlPanel = Child(game, "ControlPanel");
        mainText.controlPanel.SetActive(false);
        var skip = mainText.controlPanel.AddComponent<MsgSender>();
        skip.sendMessage = new sendMessage { send = true, _event = "SkipStory" };
        Button(mainText.controlPanel, "Skip", "Skip", skip.Send);

        // The history window, opened by the wheel over the main text.
        var playback = Child(UI, "Playback").AddComponent<PlaybackWindow>();
        playback.label = Label(playback.gameObject, "History", "");
        Button(playback.gameObject, "Back", "Back", () => Messager.Broadcast("OpenBackWindow"));
        playback.gameObject.SetActive(false);
        var options = game.AddComponent<SetObjects>();
        options.eventName = "SetOptions";
        options.array = new[] { "Yes", "No", "Left", "Right" }.Select(o =>
        {
            var button = Button(game, o, o, null);
            var value = button.gameObject.AddComponent<Value>();
            value.str = o;
            EventDelegate.Add(button.onClick, value.Select);
            button.gameObject.SetActive(false);
            return button.gameObject;
        }).ToArray();

        // A choice made hides the option buttons; "Wave" is a task that ends a second later.
        var events = game.AddComponent<MsgListener>();
        var done = game.AddComponent<MsgSender>();
        done.sendMessage = new sendMessage { send = true, _event = "TaskEnds" };
        events.delayToDoList = new List<MsgListener.DelayToDo> { new MsgListener.DelayToDo { delay = 1, todo = Event(done.Send) } };
        events.list = new List<MonoListener>
        {
            new MonoListener { gameEvent = "Selected", ev = Event(() => options.SetActive("null")) },
            new MonoListener { gameEvent = "Wave", ev = Event(() => events.DelayDo(0)) },
        };

        BuildStage();
        BuildSave();
        BuildConference();
        BuildPhone();
        BuildExtras();
        BuildSteam();
        BuildProps();
        main.SetActive(true);
        UI.SetActive(true);
    }

    // Each part of the scene, in its own Scene*.cs file.
    static partial void BuildStage();
    static partial void BuildSave();
    static partial void BuildConference();
    static partial void BuildPhone();
    static partial void BuildExtras();
    static partial void BuildSteam();
    static partial void BuildProps();

    public static UnityEngine.Events.UnityEvent Event(UnityEngine.Events.UnityAction action)
    {
        var ev = new UnityEngine.Events.UnityEvent();
        ev.AddListener(action);
        return ev;
    }

    /// <summary>
    /// A new object under parent.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A window under the UI root, opened by name on "OpenUIWindow".
    /// </summary>
    public static GameObject Window(string name)
    {
        var go = Child(UI, name);
        go.AddComponent<UIWindow>();
        return go;
    }

    public static UILabel Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button with a caption label that runs onClick when clicked.
    /// </summary>
    public static UIButton Button(GameObject parent, string name, string caption, EventDelegate.Callback onClick)
    {
        var go = Child(parent, name);
        var button = go.AddComponent<UIButton>();
        if (caption != null) Label(go, "Label", caption);
        if (onClick != null) EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// A dialogue label as the game window holds it: TextLabel with its UILabel, typewriter and voice.
    /// </summary>
    static TextLabel Dialogue(GameObject parent, string name)
    {
        var go = Child(parent, name);
        go.AddComponent<UILabel>();
        go.AddComponent<AudioSource>();
        go.AddComponent<TypewriterEffect>();
        return go.AddComponent<TextLabel>();
    }
}
