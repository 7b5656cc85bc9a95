// Stand-in for Unity's player loop: life-cycle messages, the frame, Invoke, coroutines, scenes and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's part of the engine: what Unity does by itself and the example or a test does here.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string pendingScene;
        internal static string activeScene = "";
        internal static bool inFrame;

        /// <summary>Registers what a scene holds: the builder makes its objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Registers a prefab under a Resources path; its objects become an asset.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            MarkAsset(prefab.transform);
            prefabs[path] = prefab;
        }

        /// <summary>Advances one frame of the given length in seconds (more than 0).</summary>
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var g in objects.Where(g => !g.loaded).ToList()) Awaken(g);

            foreach (var b in Live<Behaviour>().ToList())
            {
                if (b.started || !b.enabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                b.started = true;
                Messages.Send(b, "Start");
            }
            // Physics steps exactly once per frame, whatever the frame's length; Unity's
            // fixed-timestep loop may run it zero or several times a frame.
            Physics2D.Step();
            ParticleSystem.StepAll();
            // No FixedUpdate or LateUpdate is sent here, though Unity sends both to enabled
            // scripts.
            foreach (var b in Live<Behaviour>().ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Messages.Send(b, "Update");

            foreach (var m in objects.Where(g => g.loaded).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                foreach (var inv in m.invokes.Where(i => i.due <= Time.time + 1e-6f).ToList())
                {
                    if (m.destroyed) break;
                    if (inv.repeat < 0) m.invokes.Remove(inv); else inv.due += inv.repeat;
                    Messages.Send(m, inv.method);
                }
            }
            foreach (var m in Live<MonoBehaviour>().ToList())
                foreach (var co in m.coroutines.ToList()) co.Resume(false);
            foreach (var m in Live<MonoBehaviour>().ToList())
                foreach (var co in m.coroutines.ToList()) co.Resume(true);

            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadPendingScene();
            inFrame = false;
        }

        /// <summary>Forgets every object, scene, prefab, preference, input and time: a new run.</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); scenes.Clear(); prefabs.Clear(); toDestroy.Clear();
            pendingScene = null; activeScene = "";
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            Resources.placeholders.Clear();
            Input.Reset();
            Random.InitState(0);
            Physics2D.Reset();
            // A new run starts in a fresh domain: the scripts' static fields are back at their defaults.
            foreach (var f in scriptTypes.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            Android.Permission.Reset();
            Facebook.Unity.FB.Reset();
        }

        internal static readonly HashSet<Type> scriptTypes = new HashSet<Type>();

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(g => g.loaded && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();

        internal static void Register(GameObject g) => objects.Add(g);

        static void MarkAsset(Transform t)
        {
            t.gameObject.isAsset = true;
            objects.Remove(t.gameObject);
            foreach (var c in t.children) MarkAsset(c);
        }

        internal static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !RootOf(g).keptOnLoad).ToList()) DestroyNow(g);
            activeScene = name;
            int first = objects.Count;
            if (scenes.TryGetValue(name, out var builder)) builder();
            foreach (var g in objects.Skip(first).ToList()) Awaken(g);
        }

        static GameObject RootOf(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        /// <summary>Awakens an object and its children, all together, once they all exist.</summary>
        internal static void Awaken(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (var g in all) g.loaded = true;
            foreach (var g in all)
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) AwakeComponent(c);
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            if (t.gameObject.loaded || t.gameObject.isAsset) return;
            all.Add(t.gameObject);
            foreach (var c in t.children) Collect(c, all);
        }

        internal static void AwakeComponent(Component c)
        {
            if (!c.awakened && !c.destroyed)
            {
                c.awakened = true;
                Messages.Send(c, "Awake");
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Messages.Send(c, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (var c in g.components.ToList())
            {
                if (nowActive)
                {
                    if (!c.awakened) AwakeComponent(c);
                    else if (c is Behaviour b && b.enabled) Messages.Send(c, "OnEnable");
                }
                else
                {
                    if (c is Behaviour b && b.enabled && c.awakened) Messages.Send(c, "OnDisable");
                    if (c is MonoBehaviour m) m.coroutines.Clear();
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (inFrame) toDestroy.Add(o); else DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (g.destroyed) return;
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                // Destroying sends no OnDisable or OnDestroy, where Unity sends OnDisable to
                // enabled scripts and OnDestroy to awakened ones.
                foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) { m.coroutines.Clear(); m.invokes.Clear(); } }
                g.destroyed = true;
                objects.Remove(g);
                g.transform.parent_?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) { m.coroutines.Clear(); m.invokes.Clear(); }
            }
        }
    }

    /// <summary>Unity's messages, found by name on the component's class, private ones included.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            return cache[(type, name)] = found;
        }

        internal static void Send(Component target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves Frame and stops the rest of it; Unity logs such an
                // exception and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    internal class Invocation
    {
        public string method;
        public float due;
        public float repeat;
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Resume(bool endOfFrame)
        {
            if (!owner.coroutines.Contains(this)) return;
            if (waitingFor is WaitForEndOfFrame) { if (endOfFrame) Step(); return; }
            if (endOfFrame || Time.frameCount <= yieldFrame) return;
            // Any other yielded object, such as a Coroutine from StartCoroutine, waits just one
            // frame here, while Unity waits for that coroutine to finish.
            if (waitingFor is WaitForSeconds && Time.time + 1e-6f < resumeAt) return;
            Step();
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext()) { stack.Pop(); continue; }
                object y = stack.Peek().Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            owner.coroutines.Remove(this);
        }
    }

    /// <summary>Instantiate's deep copy: fields that point into the copied hierarchy point at the copies.</summary>
    internal static class Cloner
    {
        internal static Transform TransformOf(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;

        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = TransformOf(original).gameObject;
            GameObject copy = Copy(root, parent, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            return map[original];
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag };
            copy.activeSelf_ = g.activeSelf_;
            map[g] = copy;
            Transform t = g.transform, ct = copy.transform;
            map[t] = ct;
            ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
            ct.parent_ = parent;
            parent?.children.Add(ct);
            foreach (var c in g.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in t.children) Copy(child.gameObject, ct, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private and unserialized ones included, while
            // Unity's Instantiate carries over only the fields it serializes and leaves the rest
            // at their defaults.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(MonoBehaviour)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other class instances are shared between original and copy; Unity gives the copy its
            // own instance of each serializable class field.
            return v;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
