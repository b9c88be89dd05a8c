// Stand-in for the Unity engine's Application, RuntimePlatform and Screen (UnityEngine): settable paths and sizes.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7
    }

    /// <summary>
    /// Paths default to "Assets" under the current directory and a folder in the temp directory;
    /// streamingAssetsPath follows dataPath.
    /// </summary>
    public static class Application
    {
        public static string dataPath { get; set; } = Slashes(Path.Combine(Directory.GetCurrentDirectory(), "Assets"));

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        public static string persistentDataPath { get; set; } = Slashes(Path.Combine(Path.GetTempPath(), "unity-persistent"));

        public static RuntimePlatform platform { get; } = RuntimePlatform.WindowsPlayer;

        static string Slashes(string path) => path.Replace('\\', '/').TrimEnd('/');
    }

    public static class Screen
    {
        public static int width { get; } = 1920;

        public static int height { get; } = 1080;
    }
}
