// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and coroutines,
// with Unity's null rules for destroyed objects. The life cycle itself runs in Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value ?? ""; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Equals is bare reference identity here, so a destroyed object does not equal null,
        /// unlike Unity, whose Equals applies the same destroyed-object rule as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// The type is shown by its short name here, unlike Unity, which shows the full type name
        /// with its namespace.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            return Host.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Host.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Host.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool prefabRoot;
        internal int buildOrder;
        bool active = true;
        Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Host.Attach(this, tr);
            Host.Register(this);
        }

        public Transform transform { get { return tr; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsPrefab { get { return tr.root.gameObject.prefabRoot; } }

        /// <summary>In the scene and not destroyed: prefabs are held aside.</summary>
        internal bool Live { get { return !destroyed && !IsPrefab; } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.ActiveChanged(this, activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Host.Attach(this, c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Host.Subtree(this))
            {
                if (!go.activeInHierarchy)
                    continue;
                T c = go.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed)
                        list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>
        /// Any tag string is accepted here, and an unknown one gives an empty array, unlike Unity,
        /// which throws an exception for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.Objects)
                if (go.tag == tag && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started, enableCalled;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName() { return owner != null ? owner.name : ""; }
        internal override void SetName(string value) { if (owner != null) owner.name = value; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        internal virtual bool IsEnabled { get { return true; } }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Host.EnabledChanged(this);
            }
        }

        internal override bool IsEnabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Host.CoroutineByName(this, methodName);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Host.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName, null); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Host.StopCoroutines(this, null, routine);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal float until;
        internal int stepFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
