// Stand-in for the Unity engine's UnityEngine.EventSystems: the scripts only import the namespace.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the event handler interfaces.</summary>
    public interface IEventSystemHandler
    {
    }
}
