// Stand-in for the Unity engine's video playback (UnityEngine.Video): plain C# keeping the player's state.
namespace UnityEngine.Video
{
    /// <summary>A video asset: its name.</summary>
    public class VideoClip : Object
    {
        public VideoClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays a clip; preparing completes at once (no decoding).</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        VideoClip _clip;

        public RenderTexture targetTexture;
        public bool isPrepared { get; private set; }

        public event EventHandler prepareCompleted;
        public event EventHandler started;

        /// <summary>Changing the clip drops the preparation.</summary>
        public VideoClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                isPrepared = false;
            }
        }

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
            started?.Invoke(this);
        }
    }
}
