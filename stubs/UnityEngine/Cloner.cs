// Stand-in for the Unity engine's Object.Instantiate copying (UnityEngine): plain C# that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree. Each component is a memberwise copy whose references to objects of
    /// the original tree point to their copies, also inside lists, arrays and [Serializable] classes
    /// (which are copied too, so the copy shares no list with the original).
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)original.CloneRaw();
                copy.name = original.name + "(Clone)";
                Remap(copy, map, 0);
                return copy;
            }

            var go = CopyTree(srcGo, map, true);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map, 0);
            }

            // Placed while inactive, so nothing runs before the copy is complete.
            var src = srcGo.transform;
            var t = go.transform;
            if (parent != null) t.SetParent(parent, false);
            else
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            go.SetActive(srcGo.activeSelf);
            return original is GameObject ? go : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, bool root)
        {
            var go = new GameObject(src.name);
            if (root || !src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)c.CloneRaw();
                copy.go = go;
                copy.awoken = copy.started = copy.enableCalled = copy.dying = false;
                go.components.Add(copy);
                map[c] = copy;
                Lifecycle.Register(copy);
            }
            foreach (var child in src.transform.children)
            {
                CopyTree(child.gameObject, map, false).transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>Rewrites the fields of obj (up to the engine base classes) through CopyValue.</summary>
        static void Remap(object obj, Dictionary<object, object> map, int depth)
        {
            for (var t = obj.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    var v = f.GetValue(obj);
                    var nv = CopyValue(v, map, depth);
                    if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate || depth > 10) return v;
            if (v is Array arr)
            {
                if (arr.Rank != 1) return v;
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            bool own = type.Namespace == null || !type.Namespace.StartsWith("System");
            if (own && type.IsDefined(typeof(SerializableAttribute), false))
            {
                // A boxed struct read from a field is already a copy.
                var copy = type.IsValueType ? v : memberwiseClone.Invoke(v, null);
                Remap(copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
