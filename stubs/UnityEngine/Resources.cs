// Stand-in for the Unity engine's Resources (UnityEngine): the game ships no built-in resources, so nothing is found.
using System;

namespace UnityEngine
{
    /// <summary>A finished load; asset is what was found (here always nothing).</summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset => null;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest();

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest();
    }
}
