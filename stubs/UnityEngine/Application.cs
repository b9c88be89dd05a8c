// Stand-in for the Unity engine's Application, RuntimePlatform and Screen (UnityEngine): settable paths and sizes.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    /// <summary>
    /// Paths default to "Assets" under the current directory and a folder in the temp directory;
    /// streamingAssetsPath follows dataPath unless set.
    /// </summary>
    public static class Application
    {
        static string m_streamingAssetsPath;

        public static string dataPath { get; set; } = Slashes(Path.Combine(Directory.GetCurrentDirectory(), "Assets"));

        public static string streamingAssetsPath
        {
            get { return m_streamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { m_streamingAssetsPath = value; }
        }

        public static string persistentDataPath { get; set; } = Slashes(Path.Combine(Path.GetTempPath(), "unity-persistent"));

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        static string Slashes(string path) => path.Replace('\\', '/').TrimEnd('/');
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }
}
