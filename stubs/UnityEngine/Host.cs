// Stand-in for the Unity engine: the host side (what Unity's player does): frames, messages, coroutines, Instantiate's copy, Destroy, scenes, quit; plain working code so the game's scripts run on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.AI;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int? sceneToLoad;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static Touch[] nextTouches = new Touch[0];
        private static double clock;
        private static bool inEndOfFrame;
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The length of one frame in unscaled seconds.</summary>
        public static float frameLength = 0.02f;

        /// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does the host.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>The build index of the scene loaded last through SceneManager.LoadScene.</summary>
        public static int loadedScene { get; private set; } = -1;

        /// <summary>Starts a new run: an empty scene, time 0, seeded Random, persistentDataPath inside the given or a fresh temporary folder. Returns that folder.</summary>
        public static string Reset(string folder)
        {
            Clear();
            scenes.Clear();
            Resources.loaded.Clear();   // a new run loads its assets afresh
            Physics.touching.Clear();   // and its first overlaps enter anew
            errors.Clear();
            loadedScene = -1;
            clock = 0;
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Object.nextInstanceId = 0;
            // Random is seeded with 0 on every run, so each run repeats the same random numbers;
            // Unity seeds it differently at each launch.
            Random.InitState(0);
            folder = Directory.CreateDirectory(folder ?? Directory.CreateTempSubdirectory("game").FullName).FullName;
            Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "save")).FullName;
            return folder;
        }

        /// <summary>The player closes: OnDisable to live behaviours and ScriptableObjects, then the world is gone.</summary>
        public static void Quit()
        {
            // Scripts get only OnDisable here, with no OnApplicationQuit and no OnDestroy; Unity
            // sends OnApplicationQuit first, then OnDisable and OnDestroy as the objects go.
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled)) Call(mb, "OnDisable", null);
            }
            foreach (ScriptableObject so in assets.ToArray()) Call(so, "OnDisable", null);
            Clear();
        }

        private static void Clear()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            gameObjects.Clear();
            assets.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            sceneToLoad = null;
            nextTouches = new Touch[0];
            Input.touches = nextTouches;
        }

        /// <summary>A prefab: kept out of the scene (its children too), it gets no messages until instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAssetRoot = true;
            return go;
        }

        /// <summary>Loads an asset the way Unity does: its serialized fields (name/value pairs) are filled before Awake and OnEnable.</summary>
        public static T Asset<T>(params object[] fields) where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = typeof(T).Name;
            FillSerialized(asset);
            for (int i = 0; i < fields.Length; i += 2) Set(asset, (string)fields[i], fields[i + 1]);
            assets.Add(asset);
            Call(asset, "Awake", null);
            Call(asset, "OnEnable", null);
            return asset;
        }

        /// <summary>Fills a serialized field (or settable property) by name, as Unity does when it loads a scene.</summary>
        public static T Set<T>(T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Fields);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return target;
                }
            }
            PropertyInfo p = target.GetType().GetProperty(field);
            if (p == null) throw new MissingFieldException(target.GetType().Name, field);
            p.SetValue(target, Convert(value, p.PropertyType));
            return target;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsArray && value is IEnumerable items)
            {
                object[] all = items.Cast<object>().ToArray();
                Array a = Array.CreateInstance(type.GetElementType(), all.Length);
                Array.Copy(all, a, all.Length);
                return a;
            }
            if (type.IsGenericType && value is IEnumerable elements)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object e in elements) list.Add(e);
                return list;
            }
            return System.Convert.ChangeType(value, type);
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>The touches the player gives in the next frame.</summary>
        public static void Touch(params Touch[] touches) { nextTouches = touches; }

        public static void Run(float seconds) { Step((int)Math.Ceiling(seconds / frameLength - 1e-4)); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        private static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly frameLength times timeScale, so deltaTime never varies; in
            // Unity it follows the measured length of the previous frame.
            Time.deltaTime = frameLength * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            Input.touches = nextTouches;
            nextTouches = new Touch[0];
            foreach (MonoBehaviour mb in Scripts(false)) if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null); }
            // FixedUpdate and the physics step run exactly once per frame, whatever the frame
            // length, and Time.fixedDeltaTime is ignored; Unity runs them zero or more times per
            // frame, once for each fixed step of elapsed time.
            if (Time.timeScale > 0f)
            {
                ForEachScript("FixedUpdate");
                Physics.Step();
            }
            ForEachScript("Update");
            NavMeshAgent.StepAll();
            // Animators are stepped here before coroutines resume; in Unity, coroutines waiting on
            // yield null or WaitForSeconds resume right after Update and before the animation
            // update.
            Animator.StepAll();
            ParticleSystem.StepAll();
            ResumeCoroutines();
            ForEachScript("LateUpdate");
            inEndOfFrame = true;
            ResumeCoroutines();
            inEndOfFrame = false;
            foreach (var d in pendingDestroy.Where(d => d.time <= clock + 1e-5).ToArray())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Input.touches = new Touch[0];
            if (sceneToLoad != null) LoadSceneNow();
        }

        private static void LoadSceneNow()
        {
            int index = sceneToLoad.Value;
            sceneToLoad = null;
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            pendingDestroy.Clear();
            coroutines.Clear();
            loadedScene = index;
            // An index with no registered builder leaves an empty scene, because the old roots are
            // already gone; Unity logs an error for a scene missing from its build settings and
            // keeps the current one.
            if (scenes.TryGetValue(index, out Action build)) build();
        }

        private static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.owner.InScene && mb.owner.activeInHierarchy; }

        private static List<MonoBehaviour> Scripts(bool startedOnly)
        {
            return Live<MonoBehaviour>().Where(mb => mb.awoken && mb.enabled && (!startedOnly || mb.started)).ToList();
        }

        private static void ForEachScript(string message)
        {
            foreach (MonoBehaviour mb in Scripts(true)) if (Runs(mb)) Call(mb, message, null);
        }

        internal static GameObject[] SceneObjects() { return gameObjects.Where(g => g.InScene).ToArray(); }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (T c in go.components.OfType<T>().ToArray()) yield return c;
            }
        }

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && found == null; t = t.BaseType)
            {
                found = t.GetMethods(Fields).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static void Call(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg == null ? 0 : 1) ?? FindMethod(target.GetType(), name, arg == null ? 1 : 0);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        #endregion

        #region Activation and destruction

        /// <summary>The GameObjects of the tree that are in the scene and active in the hierarchy.</summary>
        internal static List<GameObject> LiveTree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            if (root.InScene) Collect(root, result, true);
            return result;
        }

        private static void Collect(GameObject go, List<GameObject> result, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy) return;
            result.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.owner, result, activeOnly);
        }

        internal static void ActivationChanged(List<GameObject> before, List<GameObject> after)
        {
            foreach (GameObject go in before.Except(after))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                    mb.StopAllCoroutines();
                }
            }
            foreach (GameObject go in after.Except(before))
            {
                foreach (Component c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
            }
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null);
                }
                if (mb.enabled && Runs(mb)) Call(mb, "OnEnable", null);
            }
            else
            {
                c.OnActivated();
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                ActivationChanged(LiveTree(go), new List<GameObject>());
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree, false);
                foreach (MonoBehaviour mb in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    gameObjects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored silently; Unity also refuses it but logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (Runs(mb)) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                    mb.StopAllCoroutines();
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                Call(obj, "OnDisable", null);
                Call(obj, "OnDestroy", null);
                obj.destroyed = true;
                assets.Remove(obj as ScriptableObject);
            }
        }

        #endregion

        #region Coroutines

        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                c.owner.coroutines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.atEndOfFrame = y is WaitForEndOfFrame;
            c.resumeFrame = Time.frameCount + (c.atEndOfFrame && !inEndOfFrame ? 0 : 1);
            c.resumeTime = y is WaitForSeconds w ? (float)(clock + w.seconds) : 0f;
            c.waitFor = y as Coroutine ?? (y is IEnumerator nested ? c.owner.StartCoroutine(nested) : null);
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.atEndOfFrame != inEndOfFrame || Time.frameCount < c.resumeFrame) continue;
                if (c.resumeTime > clock + 1e-5 || (c.waitFor != null && !c.waitFor.done)) continue;
                if (c.owner.destroyed || !c.owner.owner.InScene || !c.owner.owner.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map[so] = copy;
                CopyFields(so, copy, map, 0);
                copy.name = so.name + "(Clone)";
                assets.Add(copy);
                Call(copy, "Awake", null);
                Call(copy, "OnEnable", null);
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneStructure(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            }
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = parent;
            parent?.children.Add(root.transform);
            if (position != null || worldSpace || parent == null)
            {
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
            }
            root.isAssetRoot = false;
            ActivationChanged(new List<GameObject>(), LiveTree(root));
            return map[original];
        }

        private static GameObject CloneStructure(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.isAssetRoot = true;
            go.active = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPos = source.transform.localPos;
            go.transform.localRot = source.transform.localRot;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneStructure(child.owner, map);
                childCopy.isAssetRoot = false;
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>What Unity serializes: stand-in state whole; of the game's types public and [SerializeField] fields of serializable types.</summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized) continue;
                    // Public readonly fields pass this filter and are copied into the clone; Unity
                    // does not serialize readonly fields, so its copy keeps whatever value the
                    // constructor gives.
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth + 1));
                }
            }
        }

        /// <summary>Unity's serializer leaves no serialized string, array, list or [Serializable] class field null.</summary>
        internal static void FillSerialized(object target)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Type type = f.FieldType;
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(type)) continue;
                    if (type.IsValueType || typeof(Object).IsAssignableFrom(type) || f.GetValue(target) != null) continue;
                    f.SetValue(target, type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true));
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            // Past depth 10, an object is shared with the original instead of being copied;
            // Unity's serializer stops at that depth with a warning and carries no deeper data
            // into the copy.
            if (t.IsValueType || value is string || value is Delegate || value is Type || depth > 10) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (value is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, map, depth);
            return result;
        }

        #endregion
    }
}
