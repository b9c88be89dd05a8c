// Stand-in for the Unity engine's AudioClip and AudioSource (UnityEngine): plain C# that reads WAV headers and keeps playback state in game time.
using System.Text;

namespace UnityEngine
{
    /// <summary>A sound: its length and format, read from a WAV file's header.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }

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
            clip.channels = channels;
            clip.frequency = frequency;
            clip.samples = (int)(dataSize / blockAlign);
            clip.length = (float)clip.samples / frequency;
            return clip;
        }

        static string Tag(byte[] bytes, int at) => Encoding.ASCII.GetString(bytes, at, 4);
    }

    /// <summary>Plays a clip in game time: it stops being "playing" once a non-looping clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool started;
        bool paused;
        float startTime;
        float pausedAt;
        float oneShotEnd;

        public float volume = 1f;
        public bool loop;
        public bool mute;

        /// <summary>The clip last given to PlayOneShot (stand-in only, for inspection).</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>Changing the clip stops playback, as in Unity.</summary>
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                started = false;
                paused = false;
            }
        }

        public bool isPlaying
        {
            get
            {
                bool main = started && !paused && _clip != null && Time.time >= startTime && (loop || Time.time - startTime < _clip.length);
                return main || Time.time < oneShotEnd;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (!started || _clip == null)
                {
                    return 0f;
                }
                float t = (paused ? pausedAt : Time.time) - startTime;
                if (t < 0f)
                {
                    return 0f;
                }
                if (loop && _clip.length > 0f)
                {
                    return t % _clip.length;
                }
                return System.Math.Min(t, _clip.length);
            }
            set
            {
                startTime = (paused ? pausedAt : Time.time) - value;
            }
        }

        public void Play()
        {
            started = true;
            paused = false;
            startTime = Time.time;
        }

        /// <summary>Starts at the given time, in the game clock's seconds.</summary>
        public void PlayScheduled(double time)
        {
            started = true;
            paused = false;
            startTime = System.Math.Max(Time.time, (float)time);
        }

        public void Stop()
        {
            started = false;
            paused = false;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (started && !paused)
            {
                paused = true;
                pausedAt = Time.time;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startTime += Time.time - pausedAt;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                return;
            }
            lastOneShot = clip;
            oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
        }
    }
}
