// Stand-in for the Unity engine's trigger contacts (UnityEngine physics): overlapping box colliders send OnTriggerEnter/OnTriggerExit.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Once a frame: pairs of enabled box colliders on active objects, one of them a trigger, whose
    /// axis-aligned boxes start or stop overlapping send OnTriggerEnter or OnTriggerExit to both
    /// objects, each with the other's collider.
    /// </summary>
    internal static class TriggerContacts
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Tick()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if (boxes[i].enabled && boxes[j].enabled && (boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach (var pair in now)
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((BoxCollider a, BoxCollider b) pair, string message)
        {
            pair.a.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
            pair.b.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var d = a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center);
            var e = (Vector3.Scale(a.size, a.transform.lossyScale) + Vector3.Scale(b.size, b.transform.lossyScale)) / 2;
            return Mathf.Abs(d.x) < Mathf.Abs(e.x) && Mathf.Abs(d.y) < Mathf.Abs(e.y) && Mathf.Abs(d.z) < Mathf.Abs(e.z);
        }
    }
}
