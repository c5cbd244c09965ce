// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement): objects and
// components, the MonoBehaviour lifecycle and messages, Invoke, frames and Time, Instantiate and
// prefabs, scenes, Resources, Input, Debug. Only what the game's scripts call, plus the small host
// surface (Engine) that example/ and the tests use to build scenes and drive frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            // Two distinct destroyed objects compare equal here, because any two dead references
            // count as equal; Unity compares two non-null references by instance ID, so two
            // different destroyed objects are unequal there.
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Engine.Clone(original, position, rotation, parent);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(g => g.components.OfType<T>()).ToArray();
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.ActiveObjects())
                foreach (Component c in go.components)
                    if (c is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool asset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !destroyed && !t.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && InScene && !Engine.building) Engine.Activate(this, !was);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.ApplySerializerDefaults(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            if (c is RectTransform rt) { rt.TakeOver(transform); components[0] = rt; rt.owner = this; return c; }
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && InScene && !Engine.building) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Matches only an exact name. Unity's GameObject.Find reads a name containing '/' as a
        /// path through the hierarchy, which this stub does not do.
        /// </summary>
        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for a tag missing from the tag manager. FindGameObjectWithTag below likewise gives null
        /// instead of throwing.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInParent<T>()
        {
            // Walks every ancestor whether active or not. Unity's GetComponentInParent without
            // includeInactive finds components only on active GameObjects, so an inactive parent's
            // component is returned here but not in Unity.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<(string method, double due, float repeat)> invokes = new List<(string, double, float)>();

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.now + time, -1f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.now + time, repeatRate));
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is only the parent's position plus the local offset. The
            // parent's rotation and scale are ignored, unlike Unity, which applies the parent's
            // full transform. For example, a child at local (1,0,0) under a parent scaled by 2 is
            // at world x = parent.x + 1 here, but parent.x + 2 in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.RemoveRef(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition; rotation = old.rotation; localScale = old.localScale;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform c in children) c.parentTransform = this;
        }
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Transform GetChild(int index) => children[index];
        public void SetAsLastSibling()
        {
            if (parentTransform != null) { parentTransform.children.RemoveRef(this); parentTransform.children.Add(this); }
            else { Engine.objects.RemoveRef(gameObject); Engine.objects.Add(gameObject); }
        }
        /// <summary>
        /// Only the z angle is used, and the x and y of eulers are dropped, unlike Unity, which
        /// rotates about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + eulers.z);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        /// <summary>Real time: 0.02 s a frame, whatever the time scale.</summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Space, Tab, A, D, S, W, LeftArrow, RightArrow, DownArrow, UpArrow }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        /// <summary>Host side: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void NextFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that only the host changes. Unity reports the real window or display size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Host side: what Load returns for this path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
    }

    /// <summary>
    /// The host's side of the engine: scene registry, frames, prefabs and the lifecycle that
    /// Unity itself would drive.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool building;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static string pendingLoad;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static string ActiveScene { get; private set; } = "";
        /// <summary>Exceptions the scripts threw; like Unity, they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Runs at the start of every frame (Photon's stand-in delivers its messages here).</summary>
        public static event Action FrameStart;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        internal static string SceneName(int index) => scenes[index].name;

        /// <summary>An asset object: outside the scene, no messages, no physics, not found.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name) { asset = true };
            objects.RemoveRef(go);
            return go;
        }

        public static List<GameObject> SceneObjects() => Collect(false);
        internal static List<GameObject> ActiveObjects() => Collect(true);

        /// <summary>The scene's objects in hierarchy order; activeOnly skips inactive subtrees.</summary>
        static List<GameObject> Collect(bool activeOnly)
        {
            var found = new List<GameObject>();
            foreach (GameObject root in objects.ToList())
                if (root.transform.parent == null && !root.asset && (root.active || !activeOnly)) AddTree(root, found, activeOnly);
            return found;
        }
        static void AddTree(GameObject g, List<GameObject> found, bool activeOnly)
        {
            found.Add(g);
            foreach (Transform c in g.transform.children)
                if (c.gameObject.active || !activeOnly) AddTree(c.gameObject, found, activeOnly);
        }
        static List<GameObject> Tree(GameObject g)
        {
            var found = new List<GameObject>();
            AddTree(g, found, false);
            return found;
        }

        /// <summary>Loads a registered scene; a name not in the build is logged and nothing loads.</summary>
        public static bool LoadScene(string name)
        {
            Action build = scenes.FirstOrDefault(s => s.name == name).build;
            if (build == null) { Debug.Log("Scene '" + name + "' is not in the build"); return false; }
            building = true;
            foreach (GameObject g in objects.ToList()) if (g.InScene && g.transform.parent == null) DestroyNow(g);
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            destroys = new List<(Object, double)>();
            Physics2D.Reset();
            ActiveScene = name;
            build();
            building = false;
            foreach (GameObject g in SceneObjects().ToList())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (!mb.awoken && g.activeInHierarchy) Wake(mb);
            return true;
        }
        internal static void RequestLoad(string name) => pendingLoad = name;

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / 0.02); i < n; i++) Frame();
        }

        public static void Frame()
        {
            Input.NextFrame();
            Time.frameCount++;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += 0.02 * Time.timeScale;
            Time.realtimeSinceStartup += 0.02f;
            FrameStart?.Invoke();
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.enabled) { mb.started = true; Send(mb, "Start"); }
            // Each frame runs FixedUpdate exactly once, with the frame's own deltaTime, and skips
            // it only when timeScale is 0. Unity may run FixedUpdate zero or several times per
            // frame on its own fixed timestep.
            if (Time.deltaTime > 0)
            {
                foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled) Send(mb, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled) Send(mb, "Update");
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                for (int i = 0; i < mb.invokes.Count && !mb.destroyed; i++)
                {
                    var inv = mb.invokes[i];
                    if (inv.due > Time.now + 1e-6) continue;
                    if (inv.repeat > 0) mb.invokes[i] = (inv.method, inv.due + inv.repeat, inv.repeat);
                    else mb.invokes.RemoveAt(i--);
                    Send(mb, inv.method);
                }
            }
            GUI.labels.Clear();
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled) Send(mb, "OnGUI");
            var due = destroys.Where(d => d.due <= Time.now + 1e-6).ToList();
            destroys.RemoveAll(d => d.due <= Time.now + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.ToList().Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy && mb.gameObject.InScene);

        /// <summary>Sends a message to every active MonoBehaviour that has it.</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Live()) if (mb.awoken && !mb.destroyed) Send(mb, method, args);
        }

        public static bool Send(MonoBehaviour mb, string method, params object[] args)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                messages[(type, method)] = m;
            }
            if (m == null) return false;
            Call(mb, m, m.GetParameters().Length == 0 ? null : args.Take(1).ToArray());
            return true;
        }

        /// <summary>Runs a script's method; what it throws is logged and kept, and the frame goes on.</summary>
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        /// <summary>Runs what the event system would (a click, a pointer); what it throws is logged and kept.</summary>
        internal static void Guard(Action run)
        {
            try { run(); }
            catch (Exception e) { Log(e); }
        }
        static void Log(Exception e) { Errors.Add(e); Debug.LogException(e); }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Wake(mb);
                else if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
            }
            foreach (Transform c in go.transform.children.ToList())
                if (c.gameObject.active) Activate(c.gameObject, on);
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.now + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Dispose(mb);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.RemoveRef(g);
                }
                go.transform.SetParent(null, false);
                return;
            }
            Component comp = (Component)obj;
            if (comp is MonoBehaviour b) Dispose(b);
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.RemoveRef(comp);
        }

        /// <summary>OnDisable and OnDestroy, while the object's other components are still there.</summary>
        static void Dispose(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed) return;
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
            Send(mb, "OnDestroy");
            behaviours.RemoveRef(mb);
        }

        // ---- the serializer: defaults and Instantiate's copy ----

        static readonly Assembly stubs = typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
                    if (t.Assembly != stubs && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Serializable(f.FieldType)) yield return f;
                }
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        }

        internal static void ApplySerializerDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!building && copy.activeInHierarchy && copy.InScene)
                foreach (GameObject g in Tree(copy))
                    if (g.activeInHierarchy)
                        foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform) copy.AddComponent<RectTransform>();
                    map[c] = copy.transform;
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (n is Behaviour b) b.isEnabled = ((Behaviour)c).isEnabled;
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object e in l) list.Add(Remap(e, map));
                    return list;
                default: return value;
            }
        }
    }
}

namespace UnityEngine
{
    static class ListExtensions
    {
        /// <summary>Removes by reference: a destroyed object equals every other destroyed one.</summary>
        internal static void RemoveRef<T>(this List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene's objects with the named scene's at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(Engine.SceneName(sceneBuildIndex));
    }
}
