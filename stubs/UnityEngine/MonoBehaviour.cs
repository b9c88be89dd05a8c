// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): plain C# that lets the game's scripts run.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of game scripts: coroutines and delayed calls by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; fails on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Lifecycle.Find(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = Lifecycle.Call(this, m) as IEnumerator;
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.finished = true;
        }

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time);
    }
}
