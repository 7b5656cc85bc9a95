// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Object copy = Cloner.Clone(original, parent);
            Transform t = Cloner.TransformOf(copy);
            t.position = position;
            t.rotation = rotation;
            Engine.Awaken(t.gameObject);
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            Object copy = Cloner.Clone(original, parent);
            Transform t = Cloner.TransformOf(copy);
            // With instantiateInWorldSpace set, only the original's world position is restored
            // here; Unity also keeps its world rotation and scale.
            if (instantiateInWorldSpace) t.position = Cloner.TransformOf(original).position;
            Engine.Awaken(t.gameObject);
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = Cloner.TransformOf(target);
            while (t.parent != null) t = t.parent;
            t.gameObject.keptOnLoad = true;
        }

        // Host part: every live scene object's component of a type.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public override string ToString() => name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awakened;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awakened && gameObject.activeInHierarchy) Messages.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Invocation> invokes = new List<Invocation>();
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) =>
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, repeat = -1 });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool isAsset;
        internal bool keptOnLoad;
        internal bool loaded;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform { gameObject = this };
            this.components.Add(t);
            Engine.Register(this);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (type.Assembly != typeof(GameObject).Assembly) Engine.scriptTypes.Add(type);
            c.gameObject = this;
            components.Add(c);
            if (loaded && activeInHierarchy) Engine.AwakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (loaded && was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        /// <summary>
        /// Matches the whole name only, while Unity's GameObject.Find also reads a name containing
        /// '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }
}
