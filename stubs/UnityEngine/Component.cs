// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (enabled, coroutines), plain working code so the game's scripts run on .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        /// <summary>
        /// A destroyed component still returns its GameObject and Transform here, while Unity
        /// throws a MissingReferenceException when either is read.
        /// </summary>
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public bool CompareTag(string t) { return owner.CompareTag(t); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        /// <summary>Called for stand-in components each time their GameObject becomes active in the scene.</summary>
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && owner.InScene && owner.activeInHierarchy)
                {
                    Host.Call(mb, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.InScene || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = this };
            coroutines.Add(c);
            Host.Advance(c);
            if (!c.done) Host.coroutines.Add(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.FindMethod(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }
}
