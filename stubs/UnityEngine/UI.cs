// Stand-in for the Unity engine's UI components (UnityEngine.UI): plain C# holding their state.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A UI text: its string and size.</summary>
    public class Text : MonoBehaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    /// <summary>A UI text field.</summary>
    public class InputField : MonoBehaviour
    {
        /// <summary>The event the field raises with its new text.</summary>
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }
    }
}
