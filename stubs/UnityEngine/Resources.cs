// Stand-in for the Unity engine's Resources (UnityEngine): assets are files under Assets/Resources, found by path without extension.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>A load that ends at the start of the next frame; asset is what was found.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) : base(() => { })
        {
            this.asset = asset;
        }

        public Object asset { get; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Find(path, typeof(T)) as T;

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Find(path, type));

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>A WAV file gives an AudioClip, any file a VideoClip (not decoded); other types are not found.</summary>
        static Object Find(string path, Type type)
        {
            var full = Path.Combine(Application.dataPath, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (type == typeof(AudioClip)) return AudioClip.FromWav(name, File.ReadAllBytes(file));
                if (type == typeof(Video.VideoClip)) return new Video.VideoClip(name);
            }
            return null;
        }
    }
}
