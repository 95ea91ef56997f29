// Stand-in for the Unity engine loop: scene loading (UnityEngine.SceneManagement), script messages,
// frames, time, coroutines and Invoke. Engine itself is the stand-in's own addition: the registry the
// player and the tests name their scene builders in, and the frame loop they run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> doomed = new List<Object>();
        static List<MonoBehaviour> building;
        static string pendingScene;
        static int frameCount;

        /// <summary>What to do with an exception a script throws; Unity logs it and goes on.</summary>
        public static Action<Exception> onException = e => Console.Error.WriteLine(e);

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        internal static Scene activeScene;

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        /// <summary>Loads a scene at once, as the end of a frame would.</summary>
        public static void LoadScene(string name)
        {
            KeyValuePair<int, Action> scene = Registered(name);
            foreach (GameObject root in roots.ToArray())
                if (!kept.Contains(root))
                    DestroyNow(root);
            activeScene = new Scene(name, scene.Key);
            building = new List<MonoBehaviour>();
            List<MonoBehaviour> added;
            try { scene.Value(); }
            finally { added = building; building = null; }
            foreach (MonoBehaviour s in added)
                Wake(s);
            foreach (MonoBehaviour s in Live())
                Send(s, "OnLevelWasLoaded", activeScene.buildIndex);
        }

        internal static void RequestLoad(string name)
        {
            Registered(name);
            pendingScene = name;
        }

        static KeyValuePair<int, Action> Registered(string name)
        {
            KeyValuePair<int, Action> scene;
            if (!scenes.TryGetValue(name, out scene))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            return scene;
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines and Invokes, OnGUI, then destroys and a pending load.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame lasts 0.02 s times timeScale, unlike Unity, where deltaTime is the
            // measured length of the last frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.fixedTime += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour s in Live())
                if (!s.started && Running(s))
                {
                    s.started = true;
                    Send(s, "Start");
                }
            // FixedUpdate runs exactly once per frame here; Unity runs it as many times as fixed
            // steps fit into the frame's time, which may be none.
            foreach (MonoBehaviour s in Live())
                if (s.started && Running(s))
                    Send(s, "FixedUpdate");
            foreach (MonoBehaviour s in Live())
                if (s.started && Running(s))
                    Send(s, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Due(c))
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            invocations.RemoveAll(i => i.owner == null);
            foreach (Invocation i in invocations.ToArray())
                if (invocations.Contains(i) && Time.time >= i.due)
                {
                    if (i.repeat < 0)
                        invocations.Remove(i);
                    else
                        i.due += i.repeat;
                    Send(i.owner, i.method);
                }
            foreach (MonoBehaviour s in Live())
                if (s.started && Running(s))
                    Send(s, "OnGUI");
            AudioSource.Advance(0.02f);
            foreach (Object o in doomed.ToArray())
                DestroyNow(o);
            doomed.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.02f) && !quitRequested; i++)
                Frame();
        }

        /// <summary>Sends a Unity message (private too) to every live script that has it.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour s in Live())
                Send(s, message, args);
        }

        /// <summary>Destroys every object and clears time, input and the plug-in stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            kept.Clear();
            coroutines.Clear();
            invocations.Clear();
            doomed.Clear();
            pendingScene = null;
            quitRequested = false;
            Time.time = Time.fixedTime = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.NextFrame();
            Input.NextFrame();
            Debug.log.Clear();
            UnityEngine.Advertisements.Advertisement.isInitialized = false;
            UnityEngine.Purchasing.UnityPurchasing.Reset();
            Social.Active = null;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToArray().SelectMany(Descendants);
        }

        static IEnumerable<GameObject> Descendants(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Descendants(c.gameObject)));
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return AllObjects().SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed);
        }

        static MonoBehaviour[] Live()
        {
            return scripts.Where(s => !s.destroyed).ToArray();
        }

        static bool Running(MonoBehaviour s)
        {
            return !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;
        }

        internal static void AddRoot(GameObject go) { roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Keep(GameObject root) { kept.Add(root); }

        internal static bool IsEngineComponent(Type type)
        {
            return type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && typeof(Component).IsAssignableFrom(type)
                && !type.IsAbstract && !typeof(MonoBehaviour).IsAssignableFrom(type);
        }

        internal static void Added(Component component)
        {
            var script = component as MonoBehaviour;
            if (script == null)
                return;
            scripts.Add(script);
            if (building != null)
                building.Add(script);
            else
                Wake(script);
        }

        static void Wake(MonoBehaviour s)
        {
            if (s.destroyed)
                return;
            FillSerializedFields(s);
            s.awoken = true;
            // Awake is sent even when the object is inactive; Unity holds Awake back until the
            // object is first activated.
            Send(s, "Awake");
        }

        /// <summary>
        /// Each still-null serialized field of an engine object type gets an object named after the
        /// field: a child of the script's object, or a named Sprite or AudioClip.
        /// </summary>
        static void FillSerializedFields(MonoBehaviour s)
        {
            // Unity takes serialized references from the scene data and leaves an unassigned one
            // null; this stub instead fills them, so a GameObject field named "panel" gets the
            // child "Panel" of the script's object.
            for (Type t = s.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !typeof(Object).IsAssignableFrom(f.FieldType)
                        || (Object)f.GetValue(s) != null)
                        continue;
                    string name = char.ToUpperInvariant(f.Name[0]) + f.Name.Substring(1);
                    Object value = null;
                    if (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip))
                        value = (Object)Activator.CreateInstance(f.FieldType);
                    else if (f.FieldType == typeof(GameObject))
                        value = s.transform.Find(name).gameObject;
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && (IsEngineComponent(f.FieldType) || f.FieldType == typeof(Transform)))
                        value = s.transform.Find(name).gameObject.GetComponent(f.FieldType);
                    if (value == null)
                        continue;
                    value.name = name;
                    f.SetValue(s, value);
                }
        }

        internal static void Send(MonoBehaviour s, string message, params object[] args)
        {
            MethodInfo method = Method(s.GetType(), message, args.Length);
            if (method == null && args.Length > 0)
            {
                method = Method(s.GetType(), message, 0);
                args = new object[0];
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(s, args);
            }
            catch (TargetInvocationException e)
            {
                onException(e.InnerException);
            }
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo cached;
            if (!methods.TryGetValue(key, out cached))
                methods[key] = cached = FindMethod(type, name, parameters);
            return cached;
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                if (m != null)
                    return m;
            }
            return null;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !doomed.Contains(obj))
                doomed.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                component.gameObject.components.Remove(component);
                Destroyed(component);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component component in go.components)
                Destroyed(component);
            go.destroyed = true;
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            kept.Remove(go);
        }

        /// <summary>Marks the component destroyed; a script that woke gets OnDestroy.</summary>
        static void Destroyed(Component component)
        {
            component.destroyed = true;
            var script = component as MonoBehaviour;
            if (script == null)
                return;
            scripts.Remove(script);
            if (script.awoken)
                Send(script, "OnDestroy");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            // The routine runs at once up to its first yield, as in Unity, but here it does so
            // even on an inactive object, where Unity refuses to start a coroutine and logs an
            // error.
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner)
                    c.done = true;
        }

        static bool Due(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return false;
            }
            if (c.wait is WaitForSeconds)
                return Time.time >= c.resumeAt;
            if (c.wait is WWW)
                return ((WWW)c.wait).isDone;
            return frameCount > c.waitFrame;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.done = true;
                    onException(e);
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is IEnumerator)
                {
                    c.stack.Push((IEnumerator)c.wait);
                    continue;
                }
                c.waitFrame = frameCount;
                if (c.wait is WaitForSeconds)
                    c.resumeAt = Time.time + ((WaitForSeconds)c.wait).seconds;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// fixedTime moves with time here, by each frame's deltaTime; in Unity it advances by
        /// fixedDeltaTime for each FixedUpdate.
        /// </summary>
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.activeScene; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
    }
}
