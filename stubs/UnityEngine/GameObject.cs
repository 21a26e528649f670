// Stand-in for the Unity engine: GameObject (components, activation, tags, hierarchy queries), plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAssetRoot;
        internal bool active = true;
        private readonly Transform ownTransform;

        /// <summary>
        /// Any string is accepted here, and CompareTag or FindGameObjectsWithTag with an unknown
        /// tag simply match nothing; Unity rejects a tag that is not defined in its tag manager,
        /// both when it is assigned and when it is searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Host.gameObjects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>A prefab or another asset: outside the scene, gets no messages.</summary>
        internal bool IsAsset
        {
            get
            {
                Transform t = ownTransform;
                while (t.parentTransform != null) t = t.parentTransform;
                return t.owner.isAssetRoot;
            }
        }

        internal bool InScene { get { return !destroyed && !IsAsset; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (ownTransform.parentTransform == null || ownTransform.parentTransform.owner.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // This throws InvalidOperationException with Unity's message text; Unity throws
            // MissingReferenceException, so a catch for that type never matches here.
            if (destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (active == value) return;
            List<GameObject> before = Host.LiveTree(this);
            active = value;
            Host.ActivationChanged(before, Host.LiveTree(this));
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Host.FillSerialized(c);
            c.owner = this;
            components.Add(c);
            if (InScene && activeInHierarchy) Host.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectChildren(this, found);
            return found.ToArray();
        }

        private static void CollectChildren<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children.ToArray()) CollectChildren(child.owner, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!t.owner.activeInHierarchy) continue;
                T found = t.owner.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        /// <summary>Calls the named method with one parameter (or none when arg is null and it takes none) on every script.</summary>
        internal void SendToScripts(string method, object arg)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed || !mb.awoken) continue;
                Host.Call(mb, method, arg);
            }
        }
    }
}
