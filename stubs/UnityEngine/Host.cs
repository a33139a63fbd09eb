// Stand-in for the Unity engine (UnityEngine): the player loop. Not Unity API: Host is the face the
// program that plays the engine's part uses (it registers and loads scenes, feeds touches, runs
// frames, pauses the app and runs the editor's gizmo pass). Inside, it runs the scripts as Unity does:
// serialized fields before Awake, Awake and OnEnable at load, Start before the first Update,
// Update, coroutines, LateUpdate, FixedUpdate at the fixed step, OnGUI, and scene loads at the end
// of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static string dataPath;
        static Dictionary<string, Action> scenes;
        static List<GameObject> objects;
        static List<Component> scripts;
        static List<Coroutine> coroutines;
        static List<Object> pendingDestroy;
        static List<KeyValuePair<float, Object>> delayedDestroy;
        static Dictionary<Type, Life> lives;
        static Touch[] nextTouches;
        static string pendingLevel;
        static bool building;
        static bool paused;
        static bool inFixed;

        static Dictionary<string, Action> Scenes { get { return scenes ?? (scenes = new Dictionary<string, Action>()); } }
        static List<GameObject> AllObjects { get { return objects ?? (objects = new List<GameObject>()); } }
        static List<Component> Scripts { get { return scripts ?? (scripts = new List<Component>()); } }
        static List<Coroutine> Coroutines { get { return coroutines ?? (coroutines = new List<Coroutine>()); } }
        static List<Object> PendingDestroy { get { return pendingDestroy ?? (pendingDestroy = new List<Object>()); } }
        static List<KeyValuePair<float, Object>> DelayedDestroy
        {
            get { return delayedDestroy ?? (delayedDestroy = new List<KeyValuePair<float, Object>>()); }
        }

        /// <summary>The folder of the device's saved data.</summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = System.IO.Path.GetFullPath("savedata");
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>Scene objects in creation order; prefabs and destroyed objects left out.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                foreach (GameObject go in AllObjects.ToArray())
                    if (go.Live)
                        yield return go;
            }
        }

        public static void RegisterScene(string name, Action build) { Scenes[name] = build; }

        public static void LoadScene(string name) { Load(name); }

        /// <summary>Marks an object as a prefab: held aside, never awake nor updated nor found.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefabRoot = true;
            return go;
        }

        /// <summary>The touches the next frame sees; a frame after it sees none unless set again.</summary>
        public static void SetTouches(params Touch[] touches) { nextTouches = touches; }

        public static void Pause(bool pause)
        {
            if (paused == pause)
                return;
            paused = pause;
            CallAll("OnApplicationPause", new object[] { pause }, false);
        }

        /// <summary>The editor's gizmo pass over the scene as it stands.</summary>
        public static void DrawGizmos() { CallAll("OnDrawGizmos", null, false); }

        public static void Run(float seconds)
        {
            // Frames are counted at a fixed 60 a second: Run(0.5f) makes 30 Frame calls, and a
            // span under 1/120 s rounds to none.
            int frames = Mathf.RoundToInt(seconds * 60f);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Frame()
        {
            if (paused)
                return;
            Time.BeginFrame();
            Input.SetFrame(nextTouches);
            nextTouches = null;
            CallStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                inFixed = true;
                CallAll("FixedUpdate", null, true);
                Resume(typeof(WaitForFixedUpdate));
                inFixed = false;
                Time.EndFixed();
                FlushDestroy();
            }
            CallStarts();
            CallAll("Update", null, true);
            FlushDestroy();
            Resume(null);
            FlushDestroy();
            CallAll("LateUpdate", null, true);
            // Called once a frame here. Unity calls OnGUI at least twice a frame, for a layout and
            // a repaint event, and again for each input event.
            CallAll("OnGUI", null, true);
            Resume(typeof(WaitForEndOfFrame));
            FlushDestroy();
            for (int i = DelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (DelayedDestroy[i].Key <= Time.time)
                {
                    Object o = DelayedDestroy[i].Value;
                    DelayedDestroy.RemoveAt(i);
                    DestroyNow(o);
                }
            }
            if (pendingLevel != null)
                Load(pendingLevel);
        }

        internal static void RequestLoad(string name) { pendingLevel = name; }

        static void Load(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in AllObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.persistent)
                    DestroyNow(go);
            coroutines = Coroutines.FindAll(c => !c.done && !c.owner.destroyed);
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the build settings.");
                return;
            }
            Application.loadedLevelName = name;
            int first = AllObjects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            List<GameObject> created = AllObjects.GetRange(first, AllObjects.Count - first);
            foreach (GameObject go in created)
                foreach (Component c in go.components)
                    Deserialize(c);
            foreach (GameObject go in created)
                if (go.Live)
                    Wake(go);
            FlushDestroy();
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            go.buildOrder = AllObjects.Count;
            AllObjects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            if (LifeOf(c.GetType()).any)
                Scripts.Add(c);
        }

        internal static void Added(Component c)
        {
            if (building)
                return;
            Deserialize(c);
            if (c.gameObject.Live && c.gameObject.activeInHierarchy)
                WakeOne(c);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || !go.Live)
                return;
            if (nowActive)
            {
                Wake(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)c, null, null);
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    Call(c, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.gameObject.Live || !b.gameObject.activeInHierarchy || !b.awoken)
                return;
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable", null);
            }
            else if (!b.enabled && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        static void Wake(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!g.activeInHierarchy || g.destroyed)
                        break;
                    WakeOne(c);
                }
            }
        }

        static void WakeOne(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (!c.enableCalled && c.IsEnabled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                c.enableCalled = true;
                Call(c, "OnEnable", null);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
                return;
            if (delay > 0f)
                DelayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (building)
                DestroyNow(obj);
            else
                PendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (PendingDestroy.Count > 0)
            {
                Object o = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null && !(c is Transform))
                {
                    Unmake(c, c.gameObject.Live && c.gameObject.activeInHierarchy);
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    // A Transform is only flagged destroyed here, and its object and other
                    // components stay in place. Unity refuses to destroy a Transform and logs an
                    // error.
                    obj.destroyed = true;
                }
                return;
            }
            bool live = go.Live;
            List<GameObject> tree = new List<GameObject>(Subtree(go));
            foreach (GameObject g in tree)
            {
                bool active = live && g.activeInHierarchy;
                foreach (Component c in g.components.ToArray())
                    Unmake(c, active);
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                AllObjects.Remove(g);
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void Unmake(Component c, bool active)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour)
                StopCoroutines((MonoBehaviour)c, null, null);
            if (active && c.enableCalled)
            {
                c.enableCalled = false;
                Call(c, "OnDisable", null);
            }
            if (c.awoken)
                Call(c, "OnDestroy", null);
            c.destroyed = true;
            Scripts.Remove(c);
        }

        // ---- life-cycle calls ----

        sealed class Life
        {
            public bool any;
            public Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        }

        /// <summary>
        /// Only these messages are ever sent. Others that Unity sends, such as OnTriggerEnter,
        /// OnCollisionEnter, OnApplicationFocus or OnApplicationQuit, are never called here.
        /// </summary>
        static string[] lifeNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "FixedUpdate", "OnGUI",
                                      "OnDisable", "OnDestroy", "OnApplicationPause", "OnDrawGizmos" };

        static Life LifeOf(Type type)
        {
            if (lives == null)
                lives = new Dictionary<Type, Life>();
            Life life;
            if (lives.TryGetValue(type, out life))
                return life;
            life = new Life();
            foreach (string n in lifeNames)
            {
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    MethodInfo m = null;
                    foreach (MethodInfo mi in t.GetMethods(InstanceFields))
                    {
                        if (mi.Name == n && mi.GetParameters().Length == (n == "OnApplicationPause" ? 1 : 0))
                            m = mi;
                    }
                    if (m != null)
                    {
                        life.methods[n] = m;
                        life.any = true;
                        break;
                    }
                }
            }
            lives[type] = life;
            return life;
        }

        static void Call(Component c, string method, object[] args)
        {
            MethodInfo m;
            if (!LifeOf(c.GetType()).methods.TryGetValue(method, out m))
                return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static void CallAll(string method, object[] args, bool needsStart)
        {
            foreach (Component c in Scripts.ToArray())
            {
                if (c.destroyed || !c.gameObject.Live || !c.gameObject.activeInHierarchy || !c.IsEnabled)
                    continue;
                if (needsStart ? !c.started : !c.awoken && method != "OnDrawGizmos")
                    continue;
                Call(c, method, args);
            }
        }

        static void CallStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Component c in Scripts.ToArray())
                {
                    if (c.started || !c.awoken || c.destroyed || !c.gameObject.Live || !c.gameObject.activeInHierarchy || !c.IsEnabled)
                        continue;
                    c.started = true;
                    again = true;
                    // A Start declared as IEnumerator only builds its iterator here, and that
                    // iterator is dropped, so none of its body runs. Unity runs such a Start as a
                    // coroutine.
                    Call(c, "Start", null);
                }
            }
        }

        // ---- coroutines ----

        internal static IEnumerator CoroutineByName(MonoBehaviour owner, string methodName)
        {
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(InstanceFields))
                {
                    if (m.Name == methodName && m.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                        return (IEnumerator)m.Invoke(owner, null);
                }
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, Coroutine which)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (!ReferenceEquals(co.owner, owner))
                    continue;
                if (which != null ? co == which : methodName == null || co.methodName == methodName)
                    co.done = true;
            }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object w = co.routine.Current;
            co.stepFrame = inFixed ? -1 : Time.frameCount;
            if (w is IEnumerator)
                w = StartCoroutine(co.owner, (IEnumerator)w, null);
            co.wait = w;
            if (w is WaitForSeconds)
                co.until = Time.time + ((WaitForSeconds)w).seconds;
        }

        /// <summary>Resumes the coroutines waiting on the given kind (null: next frame, seconds, or another coroutine).</summary>
        static void Resume(Type kind)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                object w = co.wait;
                bool ready;
                if (kind != null)
                    ready = w != null && w.GetType() == kind;
                else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || co.stepFrame == Time.frameCount)
                    ready = false;
                else if (w is WaitForSeconds)
                    ready = Time.time >= co.until - 1e-5f;
                else
                    ready = !(w is Coroutine) || ((Coroutine)w).done;
                if (ready)
                    Step(co);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        // ---- serialized fields and copies ----

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            // A field of any type passes here, while Unity skips public fields of types it cannot
            // serialize, such as a Dictionary. So Clone below hands such a field's value to the
            // copy, where Unity would leave the new object's own default.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                    if (Serialized(f))
                        yield return f;
        }

        /// <summary>What Unity's loader leaves in unset serialized fields: "" for a string, an empty array or list.</summary>
        static void Deserialize(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null)
                    continue;
                Type ft = f.FieldType;
                // Only strings, arrays and List<T> are filled. A null field of a [Serializable]
                // class type stays null here, where Unity's loader gives it a new instance.
                if (ft == typeof(string))
                    f.SetValue(c, "");
                else if (ft.IsArray)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null)
                    continue;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (!building && copy.Live && copy.activeInHierarchy)
                Wake(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object to;
                return map.TryGetValue(o, out to) ? to : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, comes back
            // unchanged, so the copy shares it with the source. Unity's Instantiate gives the copy
            // its own deep copy of such a value.
            return value;
        }
    }
}
