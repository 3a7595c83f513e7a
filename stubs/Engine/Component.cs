// Stand-in for Unity's Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        internal bool born;
        internal void Attach(GameObject go) { gameObject = go; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, onEnabled;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled != value) { isEnabled = value; Loop.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Loop.StopCoroutines(this, c => true); }
        public void Invoke(string methodName, float time) { Loop.Invoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Loop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Loop.CancelInvoke(this, methodName); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Position is the parent's position plus localPosition, ignoring parent rotation and
            // scale, unlike Unity, which applies the parent's full transform.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        /// <summary>
        /// On a placeholder object with no children, reading childCount or GetChild first creates
        /// Placeholders.ArraySize children named Item0, Item1 and so on; Unity never adds children
        /// here.
        /// </summary>
        public int childCount { get { Grow(); return children.Count; } }
        public Transform GetChild(int index) { Grow(); return children[index]; }
        void Grow()
        {
            if (children.Count == 0 && gameObject.placeholder)
                for (int i = 0; i < Placeholders.ArraySize; i++) Placeholders.Child(this, "Item" + i);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentT != null) parentT.children.Remove(this); else Loop.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else if (!gameObject.asset) Loop.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (before != gameObject.activeInHierarchy) Loop.ActivationChanged(gameObject, !before);
        }

        /// <summary>A path of child names; on a placeholder a missing child is grown.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.name == part);
                // A missing child of a placeholder is created instead of giving null, unlike
                // Unity's Find, which returns null.
                if (next == null && t.gameObject.placeholder) next = Placeholders.Child(t, part).transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
