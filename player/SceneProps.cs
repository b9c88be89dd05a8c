using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public static partial class Player
{
    /// <summary>
    /// The 3D classroom (Scene with its times of day, door, lamps, sky), the camera rig with its
    /// poses, the free camera, and UI props: camera mask, shake, marker, card, chat balloon,
    /// breathing picture, video and the balloon game; all reached by messages, orders or clicks.
    /// </summary>
    static partial void BuildProps()
    {
        // [SerializeField] fields, as the editor sets them.
        void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        // Only the name matters. It is what the look and describer lines print for masks and
        // pictures.
        Texture Tex(string name) => new Texture2D(1, 1) { name = name };
        // The file SE/<name>.wav must exist under the streaming assets folder, or ReadAllBytes
        // throws while the scene is built.
        AudioClip Wav(string name) => AudioClip.FromWav(name, File.ReadAllBytes($"{Application.streamingAssetsPath}/SE/{name}.wav"));
        GameObject At(GameObject parent, string name, float x, float y, float z)
        {
            var go = Child(parent, name);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }
        MonoListener On(string gameEvent, UnityAction action) => new MonoListener { gameEvent = gameEvent, ev = Event(action) };
        MonoListener OnText(string gameEvent, UnityAction<string> action)
        {
            // String messages need argsType String and a string event. InputField.OnChangeEvent
            // serves only as a UnityEvent<string>.
            var listener = new MonoListener { gameEvent = gameEvent, argsType = sendMessage.Type.String, strEv = new UnityEngine.UI.InputField.OnChangeEvent() };
            listener.strEv.AddListener(action);
            return listener;
        }
        Triggers Clickable(GameObject go, UnityAction click)
        {
            var t = go.AddComponent<Triggers>();
            t.click = Event(click);
            // The enter and exit events are created here so that later AddListener calls, as for
            // the door zone, have an event to add to.
            t.enter = new UnityEvent();
            t.exit = new UnityEvent();
            return t;
        }

        // UI: the camera (shaken by camera orders), the camera mask, a marker at the top right.
        var uiCam = Child(UI, "UICamera");
        var cam2d = uiCam.AddComponent<Camera>();
        cam2d.orthographic = true;
        cam2d.orthographicSize = 1;
        uiCam.AddComponent<Shake>();
        var mask = Child(UI, "CameraMask").AddComponent<UITexture>();
        var marker = Child(UI, "Marker").AddComponent<Pixel_position>();
        marker.h = Pixel_position.Hor.Right;
        // Negative offsets move the marker in from the right edge and down from the top.
        marker.dx = -100;
        marker.v = Pixel_position.Ver.Top;
        marker.dy = -60;
        var card = Child(UI, "Card");
        var cardTex = card.AddComponent<UITexture>();
        cardTex.mainTexture = Tex("card");
        // The card starts invisible until "Card" or "CardSet" moves it.
        cardTex.alpha = 0;
        var freeRect = card.AddComponent<FreeRect>();
        var breath = Child(UI, "Breath");
        // This stays hidden until "SetScene" names it, since breath is in the scene switcher's
        // array.
        breath.SetActive(false);
        var breathing = breath.AddComponent<TexBreathEffect>();
        breathing.target = breath.AddComponent<UITexture>();
        breathing.texs = new List<Texture> { Tex("glow_a"), Tex("glow_b") };
        breathing.target.mainTexture = breathing.texs[0];
        breathing.rate = 2;

        var chat = Child(UI, "Chat");
        var balloon = chat.AddComponent<BalloonMsg>();
        balloon.bg = Child(chat, "Bg").AddComponent<UISprite>();
        balloon.icons = Child(chat, "IconOther").AddComponent<UISprite>();
        balloon.iconr = Child(chat, "IconMe").AddComponent<UISprite>();
        balloon.icons.gameObject.SetActive(false);
        balloon.iconr.gameObject.SetActive(false);
        balloon.content.label = Label(chat, "ChatText", "");
        balloon.lineSize = 10;
        balloon.width = 400;

        // The balloon game: ten Loon prefabs placed in its panel.
        var game = Child(UI, "ShootLoons");
        game.SetActive(false);
        var loons = game.AddComponent<ShootLoons>();
        loons.label = Label(game, "Count", "");
        loons.bot = Label(game, "Bullets", "");
        var loon = Child(Prefabs, "Loon");
        loon.AddComponent<UISprite>();
        loon.AddComponent<Loon>().speedY = 5;
        // Range(1, 10) yields ten copies named Loon1 to Loon10. The look lines report them by
        // these names.
        loons.loons = Enumerable.Range(1, 10).Select(i =>
        {
            var go = Object.Instantiate(loon, game.transform);
            go.name = "Loon" + i;
            return go;
        }).ToList();

        // 3D: camera poses, the rig (TweenTarget) with the "player" body and the looking camera.
        var stage = new GameObject("Stage3D");
        // The stage stays inactive until everything is wired. Unity runs Awake and OnEnable only
        // on activation, so the components see filled fields.
        stage.SetActive(false);
        var poses = Child(stage, "Poses");
        SingleGroup Pose(string name, float x, float y, float z, float yaw)
        {
            var pose = At(poses, name, x, y, z).AddComponent<SingleGroup>();
            pose._name = name;
            pose.transform.localEulerAngles = new Vector3(0, yaw, 0);
            return pose;
        }
        var seat = Pose("seat", 0, 1.2f, 0, 0);
        var doorPose = Pose("door", 3, 1.6f, 2, 90);
        doorPose.mask.night = Tex("door_dark");
        var boardPose = Pose("board", 0, 1.6f, 2.5f, 0);
        // The "tour" pose is made last so that the three poses it groups already exist.
        Pose("tour", 0, 0, 0, 0).group = new List<SingleGroup> { seat, doorPose, boardPose };

        var rig = At(stage, "CameraRig", 0, 1.2f, 0);
        var tween = rig.AddComponent<TweenTarget>();
        // These are non-public fields. defaultMask holds one texture per time of day.
        Set(tween, "mask", mask);
        Set(tween, "defaultMask", new CameraMask { morning = Tex("dawn"), daytime = Tex("clear"), evening = Tex("dusk"), night = Tex("dark") });
        Child(rig, "player").AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.8f, 0.5f);
        var eye = Child(rig, "Main Camera");
        eye.AddComponent<Camera>();
        eye.AddComponent<SimpleLookAround>().rotate = true;

        var free = At(stage, "FreeCamera", 0, 0, -10);
        free.SetActive(false);
        var freeCam = free.AddComponent<Camera>();
        freeCam.orthographic = true;
        freeCam.orthographicSize = 4.5f;
        var freeCamera = free.AddComponent<FreeCamera>();
        freeCamera.mainCam = rig;
        freeCamera.minX = 8;
        freeCamera.minY = 4.5f;

        // The classroom: its Scene shows the set after a stage shift to "Classroom", hides it after
        // one to another stage, and destroys it on Reset.
        var room = Child(stage, "Classroom");
        // The room starts hidden, and "SetScene" shows it through the switcher below.
        room.SetActive(false);
        var set = Child(room, "Set");
        At(set, "Sky", 0, 50, 0).AddComponent<Sky>();
        var sun = Child(set, "Sun");
        sun.AddComponent<Light>();
        var door = At(set, "Door", 3, 0, 3).AddComponent<door>();
        door.gameObject.AddComponent<AudioSource>();
        door.smooth = 2;
        door.open = Wav("door_open");
        door.close = Wav("door_close");
        var opened = door.gameObject.AddComponent<Value>();
        opened.str = "Opened";
        EventDelegate.Add(door.onOpened = new List<EventDelegate>(), opened.Select);
        var closedTip = door.gameObject.AddComponent<MsgSender>();
        // The closed tip goes out as "ShowTips", and the TextMeshSet keyed "ShowTips" displays it.
        closedTip.sendMessage = new sendMessage { send = true, _event = "ShowTips", type = sendMessage.Type.String, args = "门关上了" };
        EventDelegate.Add(door.onClosed = new List<EventDelegate>(), closedTip.Send);

        var zone = At(set, "DoorZone", 3, 1, 2);
        var zoneBox = zone.AddComponent<BoxCollider>();
        zoneBox.isTrigger = true;
        zoneBox.size = new Vector3(2, 3, 2);
        var knock = Clickable(zone, door.Open);
        // oneshot is set on the trigger. The E key sends "Knock" while inside the zone.
        knock.oneshot = true;
        // Entering shows the prompt, and leaving clears it with an empty tip.
        knock.enter.AddListener(() => knock.ShowTips("按 E 敲门"));
        knock.exit.AddListener(() => knock.ShowTips(""));
        knock.keyEvent.Add(new Triggers.KeyEvent { key = KeyCode.E, target = "Knock" });
        var tips = At(set, "Tips", 0, 2.5f, 3);
        tips.AddComponent<TextMesh>();
        tips.AddComponent<TextMeshSet>().key = "ShowTips";
        var board = At(set, "Board", 0, 1.5f, 3.5f);
        var toBoard = board.AddComponent<Value>();
        toBoard.str = "board";
        Clickable(board, toBoard.CameraMove);

        var lamps = Child(set, "Lamps");
        // The lamps start hidden, and the evening and night settings switch them on.
        lamps.SetActive(false);
        var lamp = lamps.AddComponent<classroomLight>();
        var tube = Child(lamps, "Tube").AddComponent<MeshRenderer>();
        lamp.light_on = new[] { new Material { name = "lamp_on", color = Color.white } };
        lamp.light_off = new[] { new Material { name = "lamp_off", color = new Color(0.5f, 0.5f, 0.5f) } };
        lamp.lights = new[] { tube };
        var lampLight = Child(lamps, "LampLight");
        // _lights takes the Light components, while the public lights field holds the tube
        // renderers.
        Set(lamp, "_lights", new[] { lampLight.AddComponent<Light>() });
        var flicker = lampLight.AddComponent<TweenIntensity>();
        flicker.from = 0.6f;
        flicker.to = 1;
        flicker.speed = 0.5f;
        flicker.defaultValue = 1;
        Set(flicker, "render", tube);
        var lampSwitch = At(set, "Switch", -2, 1.2f, 3);
        lamp.Swich = lampSwitch.transform;
        Clickable(lampSwitch, lamp.Light);

        var scene = room.AddComponent<Scene>();
        scene.sceneName = "Classroom";
        scene.sceneObj = set;
        scene.activeOnReset = true;
        SourandingSetting Daylight(Daytime time, bool day)
        {
            var setting = new SourandingSetting { time = time, onEnable = new UnityEvent(), objs = new ObjectSetArray() };
            // Exactly one of the sun and the lamps is active. In the evening, for example, the sun
            // is off and the lamps are on.
            setting.objs.array = new[] { new ObjectSet { obj = sun, active = day }, new ObjectSet { obj = lamps, active = !day } };
            // Only the two dark settings start the flicker.
            if (!day) setting.onEnable.AddListener(flicker.setlight);
            // Every setting except alltime also calls tween.Set when enabled.
            if (time != Daytime.alltime) setting.onEnable.AddListener(tween.Set);
            return setting;
        }
        scene.sourandingSettings = new[]
        {
            Daylight(Daytime.alltime, true), Daylight(Daytime.morning, true), Daylight(Daytime.daytime, true),
            Daylight(Daytime.evening, false), Daylight(Daytime.night, false),
        };

        // Video on picture layer 1; a bell that, a second after it rings, shows a tip and switches the lamps.
        var video = Child(stage, "Video");
        var playVideo = video.AddComponent<PlayVideo>();
        playVideo.audioSource = video.AddComponent<AudioSource>();
        var player = Child(video, "VideoPlayer");
        player.SetActive(false);
        playVideo.player = player.AddComponent<VideoPlayer>();
        var bell = Child(stage, "Bell");
        var bellTip = bell.AddComponent<MsgSender>();
        bellTip.sendMessage = new sendMessage { send = true, _event = "ShowTips", type = sendMessage.Type.String, args = "下课了" };
        var ring = bell.AddComponent<UnityEventExcuter>();
        ring.excute = Event(bellTip.Send);
        // Listeners run in the order they were added, so the tip is sent before the lamps switch.
        ring.excute.AddListener(lamp.Light);

        var scenes = stage.AddComponent<SetObjects>();
        scenes.eventName = "SetScene";
        // "SetScene" switches among the classroom, the free camera and the breathing picture.
        scenes.array = new[] { room, free, breath };
        var hub = stage.AddComponent<MsgListener>();
        // The order line is cast to OrderMsg. An order of any other type throws
        // InvalidCastException.
        var qq = new MonoListener { gameEvent = "QQ", argsType = sendMessage.Type.OrderLine, odEv = new OrderEvent() };
        qq.odEv.AddListener(order => balloon.Init((OrderMsg)order));
        hub.list = new List<MonoListener>
        {
            OnText("SetCamera", tween.Set), OnText("CameraMove", tween.Set), On("OpenDoor", door.Open),
            On("CloseDoor", door.Close), On("Lights", lamp.Light), OnText("Video", playVideo.Play),
            OnText("Card", freeRect.Move), OnText("CardSet", freeRect.Set), qq, On("Balloon", loons.Reset),
            On("Bell", () => hub.DelayDo(0)),
        };
        // This single entry has delay 1 and runs ring. On "Bell" the hub calls DelayDo(0).
        hub.delayToDoList = new List<MsgListener.DelayToDo> { new MsgListener.DelayToDo { delay = 1, todo = Event(ring.Excute) } };
        // Activating the stage last starts every component with its fields set.
        stage.SetActive(true);

        Looks.Add(lines =>
        {
            // FindObjectsOfType skips inactive objects, so tips in hidden sets are not listed.
            foreach (var text in Object.FindObjectsOfType<TextMesh>())
                if (!string.IsNullOrEmpty(text.text)) lines.Add($"text {text.name}: {text.text}");
            foreach (var go in loons.loons)
                if (go.activeInHierarchy) lines.Add($"balloon {go.name} flying");
            if (player.activeInHierarchy && playVideo.player.clip != null) lines.Add($"video {playVideo.player.clip.name} on layer 1");
        });
        // The checks run in order and the first match wins. A component of any other type gives an
        // empty string.
        Describers.Add(c =>
            c is Light l ? $" intensity {l.intensity:0.##} {(l.enabled ? "on" : "off")}" :
            c is Renderer r ? $" material {r.sharedMaterial?.name} colour {r.sharedMaterial?.color}" :
            c is TextMesh t ? $" text {t.text}" :
            c is Camera cam ? $" size {cam.orthographicSize:0.##}" :
            c is Scene s ? $" time {DataManager.Instance.PlayerData.SceneData.now}" :
            c is TweenTarget ? $" mask {mask.mainTexture?.name}" :
            c is FreeRect || c is TexBreathEffect ? $" texture {c.GetComponent<UITexture>().mainTexture?.name} alpha {c.GetComponent<UITexture>().alpha:0.##}" :
            c is BalloonMsg b ? $" {b.content.text} width {b.content.label.width} at {b.content.label.transform.localPosition} colour {b.content.color} bg {b.bg.color} icon {(b.icons.gameObject.activeSelf ? "other" : "me")}" :
            c is VideoPlayer v ? $" clip {v.clip?.name}" : "");
    }
}
