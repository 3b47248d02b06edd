// Stand-in for the Unity engine's player loop: one in-memory scene, the frame loop (Awake, Start,
// FixedUpdate, Update, LateUpdate, OnGUI), coroutines, Invoke, deferred Destroy and Instantiate's
// cloning. Host is the small API with which the example and the tests play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What Unity itself does around the scripts: the tests and the example build a scene's
    /// objects, then run frames and read what the game asked for.</summary>
    public static class Host
    {
        /// <summary>The last scene the game asked for (LoadLevel, or an async load allowed to activate).</summary>
        public static string RequestedScene { get; internal set; }
        public static event Action<string> SceneRequested;
        public static AsyncOperation LastAsyncOperation { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static string OpenedUrl { get; internal set; }
        /// <summary>Which Animator state each trigger leads to, as the controller asset would say.</summary>
        public static readonly Dictionary<string, string> AnimatorTriggers = new Dictionary<string, string>();

        /// <summary>Empties the scene and the engine's state; the save folder becomes persistentDataPath.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in Scene.objects.ToArray()) g.destroyed = true;
            Scene.objects.Clear(); Scene.pendingAwake.Clear(); Scene.pendingDestroy.Clear();
            Scene.deferAwake = false;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            AudioListener.pause = false; AudioListener.volume = 1;
            GUI.color = Color.white; GUI.depth = 0;
            LightmapSettings.lightmaps = new LightmapData[0];
            Application.persistentDataPath = persistentDataPath;
            RequestedScene = null; LastAsyncOperation = null; QuitRequested = false; OpenedUrl = null;
            SceneRequested = null;
            AnimatorTriggers.Clear();
            AnimatorTriggers["down"] = "PanelDown";
            AnimatorTriggers["up"] = "PanelUp";
        }

        /// <summary>The scene now loaded: its name and build index (the number its name starts with).</summary>
        public static void LoadScene(string name)
        {
            Application.loadedLevelName = name;
            int index;
            Application.loadedLevel = int.TryParse(name.Split(' ')[0], out index) ? index : 0;
        }

        /// <summary>While a scene is built its objects wait to awake until EndScene or the next frame, as
        /// Unity awakes a loaded scene's objects only once their fields are set.</summary>
        public static void BeginScene() { Scene.deferAwake = true; }
        public static void EndScene() { Scene.deferAwake = false; Scene.FlushAwake(); }

        public static void Frame(float deltaTime = 0.02f) { Scene.Frame(deltaTime); }
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            float end = Time.unscaledTime + seconds - deltaTime / 2;
            while (Time.unscaledTime < end) Frame(deltaTime);
        }
        /// <summary>Runs frames until done() holds or the game time runs out; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds, float deltaTime = 0.02f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done()) { if (Time.unscaledTime >= end) return false; Frame(deltaTime); }
            return true;
        }
        /// <summary>Calls a message method (OnTriggerStay, Reset...) on every script of the object, as the engine would.</summary>
        public static void Send(GameObject target, string message, object value = null) { target.SendMessage(message, value); }

        internal static void Request(string scene)
        {
            RequestedScene = scene;
            if (SceneRequested != null) SceneRequested(scene);
        }
    }

    internal static class Scene
    {
        internal class Invocation { public string method; public float at; public float repeat; }
        internal class Pending { public Object target; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pendingAwake = new List<Component>();
        internal static readonly List<Pending> pendingDestroy = new List<Pending>();
        internal static bool deferAwake;

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                foreach (GameObject d in Tree(child.gameObject)) yield return d;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }
        /// <summary>Calls a message method if the script has one; a coroutine-shaped one starts as a coroutine.</summary>
        internal static void Call(Component c, string name, object value = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            if (result is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
        }

        internal static void Awake(Component c)
        {
            if (deferAwake) { pendingAwake.Add(c); return; }
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void FlushAwake()
        {
            Component[] list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
        }
        internal static void Activated(GameObject g)
        {
            foreach (GameObject d in Tree(g).Where(x => x.activeInHierarchy).ToArray())
                foreach (Component c in d.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null) continue;
                    if (!b.awoken) Awake(b);
                    else if (b.enabled) Call(b, "OnEnable");
                }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToArray();
        }

        internal static void Frame(float deltaTime)
        {
            if (pendingAwake.Count > 0) { deferAwake = false; FlushAwake(); }
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in Live())
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is, unlike Unity,
            // which runs it on a fixed timestep and so zero, one or several times per frame.
            Each("FixedUpdate");
            Each("Update");
            foreach (MonoBehaviour b in AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) RunInvokes(b);
            foreach (MonoBehaviour b in AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) RunCoroutines(b);
            Each("LateUpdate");
            // OnGUI is called once per frame here, unlike Unity, which calls it once for each GUI
            // event, such as layout and repaint, and so often several times per frame.
            Each("OnGUI");
            foreach (Pending p in pendingDestroy.Where(p => p.at <= Time.time).ToArray()) { pendingDestroy.Remove(p); DestroyNow(p.target); }
        }
        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, message);
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (Invocation i in b.invocations.ToArray())
            {
                if (b.destroyed || i.at > Time.time || !b.invocations.Contains(i)) continue;
                if (i.repeat < 0) b.invocations.Remove(i); else i.at += Math.Max(i.repeat, 1e-4f);
                MethodInfo m = FindMethod(b.GetType(), i.method);
                if (m != null) m.Invoke(b, null);
            }
        }

        static void RunCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.coroutines.ToArray())
            {
                if (!b.gameObject.activeInHierarchy || b.destroyed) c.done = true;
                if (!c.done && Ready(c)) Step(c);
                if (c.done) b.coroutines.Remove(c);
            }
        }
        static bool Ready(Coroutine c)
        {
            object w = c.waitingFor;
            if (w is float) return Time.time >= (float)w;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            // Anything else, WaitForFixedUpdate and null included, resumes in the next frame's
            // coroutine pass after Update; in Unity a WaitForFixedUpdate resumes right after the
            // next FixedUpdate instead.
            return true;
        }
        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.routine.MoveNext()) { c.done = true; return; }
            object w = c.routine.Current;
            if (w is WaitForSeconds) w = Time.time + ((WaitForSeconds)w).seconds;
            else if (w is IEnumerator) w = c.owner.StartCoroutine((IEnumerator)w);
            c.waitingFor = w;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) pendingDestroy.Add(new Pending { target = obj, at = Time.time + t });
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (GameObject d in Tree(g).Reverse().ToArray())
                {
                    // OnDestroy goes to every script here, even one never awoken, and no OnDisable
                    // comes first, unlike Unity, which sends OnDisable to enabled scripts and
                    // OnDestroy only to objects that were once active.
                    foreach (Component c in d.components) { Call(c, "OnDestroy"); c.destroyed = true; }
                    d.destroyed = true;
                    objects.Remove(d);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                return;
            }
            Component comp = obj as Component;
            if (comp != null) { Call(comp, "OnDestroy"); comp.gameObject.components.Remove(comp); }
            obj.destroyed = true;
        }
    }

    /// <summary>Instantiate: a deep copy of a hierarchy whose serialized fields pointing inside the
    /// original point at the clones.</summary>
    internal static class Cloner
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null) return Copy(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            foreach (GameObject g in Scene.Tree(root).Where(x => x.activeInHierarchy).ToArray())
                foreach (Component c in g.components.ToArray()) Scene.Awake(c);
            return (Object)map[original];
        }

        static Object Copy(Object o)
        {
            Object copy = (Object)memberwiseClone.Invoke(o, null);
            copy.name = o.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name, true);
            g.SetActiveSilently(source.activeSelf);
            g.tag = source.tag; g.layer = source.layer;
            map[source] = g;
            foreach (Component c in source.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null) { g.transform.parent = parent; }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.Name == "children" || f.Name == "parentTransform") continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        internal static object Remap(object v, Dictionary<object, object> map)
        {
            object mapped;
            if (v == null) return null;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v) list.Add(Remap(item, map));
                return list;
            }
            if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).CloneFor(map);
            Type type = v.GetType();
            if (!type.IsClass || !type.IsSerializable || v is Object || v is string || v is Delegate) return v;
            object copy = memberwiseClone.Invoke(v, null);
            map[v] = copy;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized) f.SetValue(copy, Remap(f.GetValue(v), map));
            return copy;
        }
    }
}
