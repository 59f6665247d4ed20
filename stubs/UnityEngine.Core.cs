// Stand-in for the Unity engine: objects, game objects, components, transforms, the MonoBehaviour
// lifecycle, coroutines, invokes, 2D triggers, prefabs, scenes and the frame loop (StandIn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs an imitation of the engine on one thread, driven by StandIn.Frame. Each call to Frame
    /// advances time by one 1/60 s step scaled by Time.timeScale. It then runs Start, 2D trigger
    /// messages, Update, due Invoke calls, animation events, coroutines, queued Destroy calls and a
    /// pending scene load, in that order. Messages reach scripts by reflection on method names.
    /// StandIn.Reset drops every object, queue and registration, so objects made before a reset
    /// compare equal to null.
    /// </summary>
    public class Object
    {
        internal readonly int m_id = ++StandIn.s_ids;
        internal readonly int m_epoch = StandIn.s_epoch;
        internal bool m_dead;
        string m_name = "";

        internal bool Alive { get { return !m_dead && m_epoch == StandIn.s_epoch; } }
        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || !a.Alive, bn = (object)b == null || !b.Alive;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Only prefabs registered with StandIn.RegisterPrefab can be cloned, by running their
        /// build function again. Any other object throws NotSupportedException, whereas Unity
        /// clones any Object, including scene objects and components.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return StandIn.Clone(original, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return StandIn.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { if (obj) StandIn.s_destroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity ignores this call with a warning for an object that is not a root. This stub
            // instead walks up to the root and keeps that whole hierarchy across scene loads.
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            Transform t = g.transform;
            while (t.m_parent != null) t = t.m_parent;
            t.gameObject.m_keep = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject finds nothing, unlike Unity.
            // Results come in the order the components were attached.
            return StandIn.s_comps.Where(c => type.IsInstanceOfType(c) && c.m_go.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_comps = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true, m_asset, m_keep;
        internal Func<GameObject> m_build;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_asset = StandIn.s_assetDepth > 0;
            if (!m_asset) StandIn.s_objects.Add(this);
            StandIn.Attach(this, new Transform());
            foreach (Type t in components) AddComponent(t);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            StandIn.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI")
            {
                if (!(m_transform is RectTransform)) StandIn.ToRect(this);
                if (type == typeof(RectTransform)) return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            StandIn.Attach(this, c);
            if (!m_asset && !c.m_pending && activeInHierarchy) StandIn.OnBecameActive(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() { return StandIn.InChildren(this, typeof(T)).Cast<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return StandIn.InChildren(this, typeof(T)).Cast<T>().ToArray(); }

        /// <summary>
        /// Matches the whole name only. Unity also accepts a path with '/' separators, which finds
        /// nothing here unless an object's name contains one.
        /// </summary>
        public static GameObject Find(string name) { return StandIn.s_objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return StandIn.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_pending;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.m_transform; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        /// <summary>
        /// Checks direct children by exact name only. A 'child/grandchild' path, which Unity
        /// resolves, finds nothing here.
        /// </summary>
        public Transform Find(string name) { return m_children.FirstOrDefault(c => c.name == name); }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Mul(m_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            // Ignores rotation: the world position is the parent's position plus the local offset
            // scaled per axis, whereas Unity also rotates the offset by the parent's rotation. For
            // example, a parent at (1,0,0) with scale 2 and a child at local (1,1,0) gives (3,2,0)
            // whatever the parent's rotation.
            get { return m_parent == null ? localPosition : m_parent.position + Mul(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Div(value - m_parent.position, m_parent.lossyScale); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = m_go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = parent == null ? scale : Div(scale, parent.lossyScale);
            }
            StandIn.ActiveChanged(m_go, was);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        /// <summary>
        /// Moves along the world axes. Unity's Translate(Vector3) moves along the object's own
        /// rotated axes by default, so the two agree only for objects without rotation.
        /// </summary>
        public void Translate(Vector3 translation) { position = position + translation; }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
        static float D(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour m = this as MonoBehaviour;
                if (m == null || !m.m_awake || m_pending || !m_go.activeInHierarchy) return;
                if (value && !m.m_onEnable) { m.m_onEnable = true; StandIn.Send(m, "OnEnable"); }
                else if (!value && m.m_onEnable) { m.m_onEnable = false; StandIn.Send(m, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake, m_onEnable, m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = this, m_it = routine };
            StandIn.s_coroutines.Add(c);
            StandIn.Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in StandIn.s_coroutines) if ((object)c.m_owner == this && c.m_it == routine) c.m_done = true;
        }
        public void Invoke(string methodName, float time)
        {
            StandIn.s_invokes.Add(new StandIn.Call { m_mb = this, m_method = methodName, m_due = StandIn.s_time + time, m_seq = ++StandIn.s_seq });
        }
        public void CancelInvoke() { StandIn.s_invokes.RemoveAll(i => (object)i.m_mb == this); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_it;
        internal bool m_done;
        internal object m_wait;
        internal double m_until;
        internal int m_frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>The host's and the tests' handle on the engine: frames, reset, scenes, prefabs, input.</summary>
    public static class StandIn
    {
        /// <summary>
        /// Every frame lasts exactly this long before timeScale is applied, so Time.deltaTime is
        /// constant, unlike Unity's measured frame times.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal class Call { internal MonoBehaviour m_mb; internal Animator m_anim; internal string m_method; internal double m_due; internal long m_seq; }

        internal static int s_ids, s_epoch, s_frame, s_buildDepth, s_assetDepth;
        internal static long s_seq;
        internal static double s_time, s_realTime;
        internal static Vector3 s_mouse;
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Component> s_comps = new List<Component>();
        internal static List<Component> s_built = new List<Component>();
        internal static List<Object> s_destroy = new List<Object>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static List<Call> s_invokes = new List<Call>();
        internal static List<Call> s_animCalls = new List<Call>();
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_lastKeys = new HashSet<KeyCode>();
        internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> s_resPrefabs = new Dictionary<string, GameObject>();
        static Dictionary<long, Collider2D[]> s_contacts = new Dictionary<long, Collider2D[]>();
        static string s_loadName;
        static AsyncOperation s_loadOp;
        static string s_dataPath;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static SystemLanguage Language { get; set; } = SystemLanguage.English;
        public static string DataPath
        {
            get { return s_dataPath ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.identifier); }
            set { s_dataPath = value; }
        }

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        public static GameObject RegisterPrefab(string name, Func<GameObject> build, string resourcePath = null)
        {
            s_assetDepth++;
            GameObject g = build();
            s_assetDepth--;
            g.name = name;
            g.m_build = build;
            if (resourcePath != null) s_resPrefabs[resourcePath] = g;
            return g;
        }

        public static void AddClipEvent(Animator animator, string state, float delay, string method)
        {
            animator.m_events.Add(Tuple.Create(state, delay, method));
        }

        public static void HoldKey(KeyCode key) { s_keys.Add(key); }
        public static void SetMousePosition(Vector3 screenPosition) { s_mouse = screenPosition; }

        public static void Reset()
        {
            s_epoch++;
            s_objects.Clear(); s_comps.Clear(); s_built.Clear(); s_destroy.Clear(); s_coroutines.Clear();
            s_invokes.Clear(); s_animCalls.Clear(); s_keys.Clear(); s_lastKeys.Clear(); s_scenes.Clear(); s_resPrefabs.Clear(); s_contacts.Clear();
            Social.s_best.Clear();
            s_buildDepth = s_assetDepth = s_frame = 0;
            s_time = s_realTime = 0;
            s_mouse = Vector3.zero;
            s_loadName = null;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
        }

        public static void Frame()
        {
            s_frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            s_time += Time.deltaTime;
            s_realTime += FrameTime;

            foreach (MonoBehaviour m in s_comps.OfType<MonoBehaviour>().ToList())
                if (!m.m_started && m.m_awake && m.enabled && m.Alive && m.m_go.activeInHierarchy) { m.m_started = true; Send(m, "Start"); }

            Triggers();

            foreach (MonoBehaviour m in s_comps.OfType<MonoBehaviour>().ToList())
                if (m.m_started && m.enabled && m.Alive && m.m_go.activeInHierarchy) Send(m, "Update");

            foreach (Call c in s_invokes.Where(i => i.m_due <= s_time).OrderBy(i => i.m_due).ThenBy(i => i.m_seq).ToList())
                if (s_invokes.Remove(c) && !Send(c.m_mb, c.m_method))
                    Debug.LogError("Trying to Invoke method: " + c.m_mb.GetType().Name + "." + c.m_method + " couldn't be called.");

            foreach (Call c in s_animCalls.Where(i => i.m_due <= s_time).OrderBy(i => i.m_due).ThenBy(i => i.m_seq).ToList())
            {
                if (!s_animCalls.Remove(c)) continue;
                bool any = false;
                foreach (MonoBehaviour m in c.m_anim.m_go.m_comps.OfType<MonoBehaviour>().ToList()) any |= Send(m, c.m_method);
                if (!any) Debug.LogError("AnimationEvent '" + c.m_method + "' has no receiver!");
            }

            foreach (Coroutine c in s_coroutines.ToList())
                if (!c.m_done && Ready(c)) Step(c);
            s_coroutines.RemoveAll(c => c.m_done);

            while (s_destroy.Count > 0)
            {
                Object o = s_destroy[0];
                s_destroy.RemoveAt(0);
                DestroyNow(o);
            }

            if (s_loadName != null)
            {
                string name = s_loadName;
                AsyncOperation op = s_loadOp;
                s_loadName = null;
                foreach (GameObject g in s_objects.Where(g => g.m_transform.m_parent == null && !g.m_keep).ToList()) DestroyNow(g);
                Application.loadedLevelName = name;
                BeginBuild();
                s_scenes[name]();
                EndBuild();
                op.isDone = true;
            }
            s_lastKeys = s_keys;
            s_keys = new HashSet<KeyCode>();
        }

        internal static AsyncOperation LoadScene(string name)
        {
            if (!s_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            s_loadName = name;
            return s_loadOp = new AsyncOperation();
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject asset = original as GameObject;
            if ((object)asset == null || asset.m_build == null)
                throw new NotSupportedException("Instantiate: only registered prefab assets can be instantiated, not " + original);
            BeginBuild();
            GameObject g = asset.m_build();
            g.name = asset.name + "(Clone)";
            if (position != null) { g.transform.position = position.Value; g.transform.localRotation = rotation; }
            EndBuild();
            return (T)(Object)g;
        }

        static void BeginBuild() { s_buildDepth++; }
        static void EndBuild()
        {
            if (--s_buildDepth > 0) return;
            List<Component> list = s_built;
            s_built = new List<Component>();
            foreach (Component c in list) c.m_pending = false;
            foreach (Component c in list) OnBecameActive(c);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.m_go = g;
            g.m_comps.Add(c);
            if (c is Transform) g.m_transform = (Transform)c;
            if (g.m_asset) return;
            s_comps.Add(c);
            if (s_buildDepth > 0) { c.m_pending = true; s_built.Add(c); }
        }

        internal static void ToRect(GameObject g)
        {
            Transform old = g.m_transform;
            RectTransform r = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.m_go = g; r.m_pending = old.m_pending; r.m_parent = old.m_parent; r.m_children = old.m_children;
            foreach (Transform ch in r.m_children) ch.m_parent = r;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            int i = s_comps.IndexOf(old);
            if (i >= 0) s_comps[i] = r;
            g.m_comps[0] = r;
            g.m_transform = r;
            old.m_dead = true;
        }

        internal static IEnumerable<Component> InChildren(GameObject g, Type type)
        {
            if (!g.activeInHierarchy) yield break;
            foreach (Component c in g.m_comps) if (type.IsInstanceOfType(c)) yield return c;
            foreach (Transform t in g.m_transform.m_children)
                foreach (Component c in InChildren(t.m_go, type)) yield return c;
        }

        static List<GameObject> Subtree(GameObject g)
        {
            List<GameObject> list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++) list.InsertRange(i + 1, list[i].m_transform.m_children.Select(t => t.m_go));
            return list;
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.m_asset || was == g.activeInHierarchy) return;
            List<Component> comps = Subtree(g).SelectMany(x => x.m_comps).ToList();
            if (!was) { foreach (Component c in comps) OnBecameActive(c); return; }
            foreach (Component c in comps)
            {
                if (c.m_pending || c.m_go.activeInHierarchy) continue;
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m.m_onEnable) { m.m_onEnable = false; Send(m, "OnDisable"); }
                Animator a = c as Animator;
                if (a != null) { a.m_running = false; s_animCalls.RemoveAll(e => (object)e.m_anim == a); }
            }
            foreach (Coroutine co in s_coroutines) if (!co.m_owner.m_go.activeInHierarchy) co.m_done = true;
        }

        internal static void OnBecameActive(Component c)
        {
            if (c.m_pending || !c.Alive || !c.m_go.activeInHierarchy) return;
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                if (!m.m_awake) { m.m_awake = true; Send(m, "Awake"); }
                if (m.enabled && !m.m_onEnable && m.Alive && m.m_go.activeInHierarchy) { m.m_onEnable = true; Send(m, "OnEnable"); }
            }
            Animator a = c as Animator;
            if (a != null && !a.m_running) Enter(a, "");
        }

        internal static void Enter(Animator a, string state)
        {
            a.m_running = true;
            s_animCalls.RemoveAll(e => (object)e.m_anim == a);
            foreach (Tuple<string, float, string> e in a.m_events)
                if (e.Item1 == state) s_animCalls.Add(new Call { m_anim = a, m_method = e.Item3, m_due = s_time + e.Item2, m_seq = ++s_seq });
        }

        static void DestroyNow(Object o)
        {
            if (!o.Alive) return;
            GameObject g = o as GameObject;
            List<GameObject> gos = g != null ? Subtree(g) : new List<GameObject>();
            List<Component> comps = g != null ? gos.SelectMany(x => x.m_comps).ToList() : new List<Component>();
            if (o is Component) comps.Add((Component)o);
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>())
                if (m.m_onEnable) { m.m_onEnable = false; Send(m, "OnDisable"); }
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>())
                if (m.m_awake) Send(m, "OnDestroy");
            if (g != null && g.m_transform.m_parent != null) g.m_transform.m_parent.m_children.Remove(g.m_transform);
            if (o is Component) ((Component)o).m_go.m_comps.Remove((Component)o);
            foreach (Component c in comps)
            {
                s_comps.Remove(c);
                foreach (Coroutine co in s_coroutines) if ((object)co.m_owner == c) co.m_done = true;
                s_invokes.RemoveAll(i => (object)i.m_mb == c);
                s_animCalls.RemoveAll(i => (object)i.m_anim == c);
                c.m_dead = true;
            }
            foreach (GameObject x in gos) { s_objects.Remove(x); x.m_dead = true; }
            o.m_dead = true;
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_it.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.m_done) { c.m_done = true; return; }
            c.m_wait = c.m_it.Current;
            c.m_frame = s_frame;
            WaitForSeconds w = c.m_wait as WaitForSeconds;
            if (w != null) c.m_until = s_time + w.m_seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_wait is Coroutine) return ((Coroutine)c.m_wait).m_done;
            if (c.m_wait is AsyncOperation) return ((AsyncOperation)c.m_wait).isDone;
            return s_frame > c.m_frame && (!(c.m_wait is WaitForSeconds) || s_time >= c.m_until);
        }

        internal static bool Send(MonoBehaviour m, string name, object arg = null)
        {
            int argc = arg == null ? 0 : 1;
            MethodInfo mi;
            if (!s_methods.TryGetValue((m.GetType(), name, argc), out mi))
            {
                for (Type t = m.GetType(); mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                    mi = ms.FirstOrDefault(x => x.GetParameters().Length == argc) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                }
                s_methods[(m.GetType(), name, argc)] = mi;
            }
            if (mi == null) return false;
            try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static void LogException(Exception e)
        {
            string st = (e.StackTrace ?? "").Trim();
            int n = st.IndexOf('\n');
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (n < 0 ? st : st.Substring(0, n).Trim()));
        }

        /// <summary>
        /// Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D for every overlapping pair
        /// of enabled colliders on different objects. Unlike Unity, there is no Rigidbody2D,
        /// isTrigger or layer check, and boxes never rotate. Both sides get the message, with the
        /// other collider as the argument.
        /// </summary>
        static void Triggers()
        {
            List<Collider2D> cols = s_comps.OfType<Collider2D>().Where(c => c.enabled && c.m_go.activeInHierarchy).ToList();
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (cols[i].m_go != cols[j].m_go && Overlap(cols[i], cols[j]))
                        now[Key(cols[i], cols[j])] = new[] { cols[i], cols[j] };
            Dictionary<long, Collider2D[]> before = s_contacts;
            s_contacts = now;
            List<Tuple<Collider2D, Collider2D, string>> sends = new List<Tuple<Collider2D, Collider2D, string>>();
            foreach (KeyValuePair<long, Collider2D[]> p in now)
            {
                string msg = before.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                sends.Add(Tuple.Create(p.Value[0], p.Value[1], msg));
                sends.Add(Tuple.Create(p.Value[1], p.Value[0], msg));
            }
            foreach (KeyValuePair<long, Collider2D[]> p in before)
                if (!now.ContainsKey(p.Key))
                {
                    sends.Add(Tuple.Create(p.Value[0], p.Value[1], "OnTriggerExit2D"));
                    sends.Add(Tuple.Create(p.Value[1], p.Value[0], "OnTriggerExit2D"));
                }
            foreach (Tuple<Collider2D, Collider2D, string> s in sends)
                if (s.Item1.Alive)
                    foreach (MonoBehaviour m in s.Item1.m_go.m_comps.OfType<MonoBehaviour>().ToList())
                        if (m.Alive) Send(m, s.Item3, s.Item2);
        }

        static long Key(Collider2D a, Collider2D b) { return ((long)a.m_id << 32) | (uint)b.m_id; }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D && !(a is CircleCollider2D)) { Collider2D t = a; a = b; b = t; }
            Vector2 ca, ha, cb, hb;
            float ra = Shape(a, out ca, out ha), rb = Shape(b, out cb, out hb);
            if (ra >= 0 && rb >= 0) return (ca - cb).magnitude < ra + rb;
            if (ra < 0) return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
            float dx = Math.Max(cb.x - hb.x, Math.Min(ca.x, cb.x + hb.x)) - ca.x, dy = Math.Max(cb.y - hb.y, Math.Min(ca.y, cb.y + hb.y)) - ca.y;
            return dx * dx + dy * dy < ra * ra;
        }

        static float Shape(Collider2D c, out Vector2 centre, out Vector2 half)
        {
            Vector3 p = c.transform.position, s = c.transform.lossyScale;
            centre = new Vector2(p.x + c.offset.x * s.x, p.y + c.offset.y * s.y);
            half = Vector2.zero;
            CircleCollider2D circle = c as CircleCollider2D;
            if (circle != null) return circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector2 size = ((BoxCollider2D)c).size;
            half = new Vector2(size.x * Math.Abs(s.x) / 2f, size.y * Math.Abs(s.y) / 2f);
            return -1f;
        }
    }
}
