// Stand-in for the Unity engine's video playback (UnityEngine.Video): plain C# keeping the player's state in game time.
namespace UnityEngine.Video
{
    /// <summary>A video asset: its name and length in seconds.</summary>
    public class VideoClip : Object
    {
        public double length { get; set; }

        public VideoClip()
        {
        }

        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays a clip in game time; preparing completes at once (no decoding).</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        VideoClip _clip;
        bool playing;
        float startTime;

        public RenderTexture targetTexture;
        public bool isPrepared { get; private set; }

        public event EventHandler prepareCompleted;
        public event EventHandler started;

        /// <summary>Changing the clip stops playback and drops the preparation.</summary>
        public VideoClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                playing = false;
                isPrepared = false;
            }
        }

        public bool isPlaying => playing && _clip != null && Time.time - startTime < _clip.length;

        public void Prepare()
        {
            if (_clip == null)
            {
                return;
            }
            isPrepared = true;
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (!isPrepared)
            {
                Prepare();
            }
            if (_clip == null)
            {
                return;
            }
            playing = true;
            startTime = Time.time;
            started?.Invoke(this);
        }
    }
}
