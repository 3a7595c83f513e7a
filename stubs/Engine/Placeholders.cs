// Stand-in for the scene and prefab content that is not here: blank placeholders that the Unity
// player's stand-in grows as the game's code asks for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Internal
{
    public static class Placeholders
    {
        public const int ArraySize = 32;
        /// <summary>The scene's length of an array field ("Type.field") whose count the code fixes; the start fills it.</summary>
        public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
        static readonly List<Component> chain = new List<Component>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Child(Transform parent, string name)
        {
            return new GameObject(name, true, parent) { asset = false };
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        /// <summary>
        /// Null fields of engine object types get placeholders (arrays 32 or Lengths). The owner wakes
        /// first, then what was made for it: Main's Awake loads the tables that its panels' Awake reads.
        /// </summary>
        internal static void Fill(Component c)
        {
            chain.Add(c);
            try
            {
                foreach (FieldInfo f in Serialized(c.GetType()))
                {
                    Type t = f.FieldType;
                    // In Unity a serialized reference left unassigned in the scene stays null and
                    // an array keeps its scene length; here each null field of an engine object
                    // type gets a new placeholder, and each empty array gets 32 of them or its
                    // Lengths entry.
                    if (typeof(Object).IsAssignableFrom(t) && f.GetValue(c) as Object == null)
                        f.SetValue(c, Make(t, f.Name, c));
                    else if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()) && ((f.GetValue(c) as Array)?.Length ?? 0) == 0)
                    {
                        int n = Lengths.TryGetValue(c.GetType().Name + "." + f.Name, out int length) ? length : ArraySize;
                        Array arr = Array.CreateInstance(t.GetElementType(), n);
                        for (int i = 0; i < n; i++) arr.SetValue(Make(t.GetElementType(), f.Name + i, c), i);
                        f.SetValue(c, arr);
                    }
                }
            }
            finally { chain.Remove(c); }
            if (chain.Count > 0) return;
            Loop.Born(c);
            foreach (GameObject g in Loop.Tree(c.gameObject).ToArray())
                foreach (Component made in g.components.ToArray())
                    Loop.Born(made);
        }

        static object Make(Type t, string name, Component owner)
        {
            Component up = chain.LastOrDefault(t.IsInstanceOfType);
            if (up != null) return up;
            if (t == typeof(GameObject)) return Child(owner.transform, name);
            if (t.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(t)) return Child(owner.transform, name).GetComponent(t);
            Object asset = (Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }

        /// <summary>Instantiate's deep copy of the hierarchy, references inside it pointed at the copies.</summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            Loop.roots.Add(copy);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (GameObject g in Loop.Tree(copy).ToArray())
                foreach (Component c in g.components.ToArray()) Loop.Born(c);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject to = new GameObject(from.name, from.placeholder, parent) { selfActive = from.selfActive, tag = from.tag };
            map[from] = to;
            map[from.transform] = to.transform;
            RectTransform a = (RectTransform)from.transform, b = (RectTransform)to.transform;
            // Only position, scale and size are carried over here, where Unity's Instantiate
            // copies the whole transform, rotation and anchors included.
            b.localPosition = a.localPosition; b.localScale = a.localScale; b.sizeDelta = a.sizeDelta;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.Attach(to);
                to.components.Add(n);
                map[c] = n;
                if (c is Behaviour cb) ((Behaviour)n).enabled = cb.enabled;
            }
            foreach (Transform child in from.transform.children.ToArray()) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = Serialized(from.GetType());
            for (Type t = from.GetType(); t != null && t.Assembly == typeof(Object).Assembly && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                fields = fields.Concat(t.GetFields(Fields).Where(f => !f.IsInitOnly));
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(from);
                if (v is Object o) f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o);
                else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++)
                        na.SetValue(arr.GetValue(i) is Object e && map.TryGetValue(e, out Object me) ? me : arr.GetValue(i), i);
                    f.SetValue(to, na);
                }
                else if (v == null || v is string || f.FieldType.IsValueType || v is Array) f.SetValue(to, v);
            }
        }
    }
}
