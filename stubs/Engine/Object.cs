// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject): the part of the
// Unity player that src/ calls, with the blank placeholders that take the place of scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Loop.Destroy(obj, t); }
        /// <summary>
        /// This does nothing here; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Placeholders.Copy(go);
            if (original is Component c) return Placeholders.Copy(c.gameObject).GetComponent(c.GetType());
            // Unity's clone copies the serialized fields; this one is a fresh default instance
            // with only the name set.
            Object copy = (Object)Activator.CreateInstance(original.GetType());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Loop.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder, asset, selfActive = true;
        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, null) { Loop.roots.Add(this); }
        internal GameObject(string name, bool placeholder, Transform parent)
        {
            this.name = name;
            this.placeholder = placeholder;
            // Every object gets a RectTransform here, where Unity gives a plain GameObject a
            // Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (parent != null) transform.SetParent(parent, false);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy
        {
            get { return selfActive && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool before = activeInHierarchy;
            selfActive = value;
            if (before != activeInHierarchy) Loop.ActivationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            if (placeholder) Placeholders.Fill(c);
            else Loop.Born(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component c = components.FirstOrDefault(type.IsInstanceOfType);
            // On a placeholder, a component type the object lacks is added and returned, where
            // Unity would answer null.
            if (c == null && placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
                c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>()
        {
            if (placeholder && !components.OfType<T>().Any() && !typeof(T).IsAbstract)
                for (int i = 0; i < Placeholders.ArraySize; i++) AddComponent(typeof(T));
            return components.OfType<T>().ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            return found != null ? found : placeholder ? GetComponent<T>() : found;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Loop.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // Unity's SendMessage logs an error when no component has the method; this stub calls
            // silently on every component, Transform included.
            foreach (Component c in components.ToArray()) Loop.Call(c, methodName, value);
        }
    }
}
