// Stand-in for the Unity engine (UnityEngine): the object model that the project's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name;

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            go.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Player.objects.Add(this);
        }

        public bool active { get; set; } = true;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        public GUIText guiText => GetComponent<GUIText>();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(string className) =>
            AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("UnityEngine." + className) ?? a.GetType(className)).First(t => t != null));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (!Player.building && activeInHierarchy)
                Player.Send(component, "Awake");
            return component;
        }

        /// <summary>
        /// Unity also accepts a path with slashes. This matches only a whole object name.
        /// </summary>
        public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                received |= Player.Send(script, methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public AudioSource audio => GetComponent<AudioSource>();

        public GUIText guiText => GetComponent<GUIText>();

        public Collider collider => GetComponent<Collider>();

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Unity also undoes rotation, scale and the parents' transforms. This stub only subtracts
        /// the position.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Player.Timer> invokes = new List<Player.Timer>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) => invokes.Add(new Player.Timer { method = methodName, at = Time.time + time, repeat = -1 });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Player.Timer { method = methodName, at = Time.time + time, repeat = repeatRate });

        public void CancelInvoke() => invokes.Clear();

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Player.Step(this, coroutine);
            return coroutine;
        }
    }
}
