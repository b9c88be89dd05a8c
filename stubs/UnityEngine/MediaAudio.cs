// Stand-in for the Unity engine's AudioClip and AudioSource (UnityEngine): plain C# that reads WAV headers and keeps playback state in game time.
using System.Text;

namespace UnityEngine
{
    /// <summary>A sound: its length, read from a WAV file's header.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal AudioClip()
        {
        }

        /// <summary>Reads a RIFF/WAVE file's fmt and data chunks; null when the bytes are no WAV.</summary>
        public static AudioClip FromWav(string name, byte[] bytes)
        {
            if (bytes == null || bytes.Length < 12 || Tag(bytes, 0) != "RIFF" || Tag(bytes, 8) != "WAVE")
            {
                return null;
            }
            int channels = 0, frequency = 0, blockAlign = 0;
            long dataSize = -1;
            int pos = 12;
            while (pos + 8 <= bytes.Length)
            {
                string id = Tag(bytes, pos);
                long size = (uint)System.BitConverter.ToInt32(bytes, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= bytes.Length)
                {
                    channels = System.BitConverter.ToUInt16(bytes, body + 2);
                    frequency = System.BitConverter.ToInt32(bytes, body + 4);
                    blockAlign = System.BitConverter.ToUInt16(bytes, body + 12);
                }
                else if (id == "data")
                {
                    // A truncated file keeps only the bytes that are there.
                    dataSize = System.Math.Min(size, bytes.Length - body);
                }
                pos = (int)System.Math.Min(int.MaxValue, body + size + (size & 1));
            }
            if (channels <= 0 || frequency <= 0 || blockAlign <= 0 || dataSize < 0)
            {
                return null;
            }
            var clip = new AudioClip();
            clip.name = name;
            int samples = (int)(dataSize / blockAlign);
            clip.length = (float)samples / frequency;
            return clip;
        }

        static string Tag(byte[] bytes, int at) => Encoding.ASCII.GetString(bytes, at, 4);
    }

    /// <summary>Plays a clip in game time: it stops being "playing" once a non-looping clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool started;
        float startTime;

        public float volume = 1f;
        public bool loop;

        /// <summary>Changing the clip stops playback, as in Unity.</summary>
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                started = false;
            }
        }

        public bool isPlaying => started && _clip != null && Time.time >= startTime && (loop || Time.time - startTime < _clip.length);

        public void Play()
        {
            started = true;
            startTime = Time.time;
        }

        /// <summary>Starts at the given time, in the game clock's seconds.</summary>
        public void PlayScheduled(double time)
        {
            started = true;
            startTime = System.Math.Max(Time.time, (float)time);
        }
    }
}
