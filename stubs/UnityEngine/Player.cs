// Stand-in for Unity's player loop: the scene registry, the messages sent by name, Invoke and
// coroutines, deferred destroys, Instantiate, and the frame. The host calls Frame, SetInput,
// MarkAsset and Reset; nothing else here is Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static double s_time;
        /// <summary>
        /// Every pixel comes out as zero (transparent black), whereas Unity encodes the texture's
        /// actual pixels.
        /// </summary>
        internal static int s_frame;
        static GameObject s_mouseTarget;

        /// <summary>Set by Application.Quit: the host loop ends.</summary>
        public static bool QuitRequested;
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<GuiEntry> Drawn = new List<GuiEntry>();

        internal class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly double due;
            public Invocation(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }

        /// <summary>Empties the scene and the clock, as a new scene load in a new player.</summary>
        public static void Reset()
        {
            // Objects are dropped without OnDisable or OnDestroy, unlike a Unity scene unload,
            // which sends both.
            s_objects.Clear(); s_invokes.Clear(); s_coroutines.Clear(); s_toDestroy.Clear();
            s_time = 0; s_frame = 0; s_mouseTarget = null; QuitRequested = false; Drawn.Clear();
            GUIUtility.hotControl = 0;
            Physics.queriesHitTriggers = true;
            SetInput(new Touch[0], Vector3.zero, false, false, false, KeyCode.None);
        }

        /// <summary>Makes a prefab of an object: it stays out of the scene, gets no messages and no raycasts.</summary>
        public static void MarkAsset(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy()) { g.m_isAsset = true; s_objects.Remove(g); }
        }

        /// <summary>The input of the next frame, as the device gives it.</summary>
        public static void SetInput(Touch[] touches, Vector3 mouse, bool down, bool held, bool up, KeyCode key)
        {
            Input.s_touches = touches; Input.s_mouse = mouse;
            Input.s_down = down; Input.s_held = held; Input.s_up = up; Input.s_key = key;
        }

        /// <summary>A scene object by name, active or not (host: for inspecting).</summary>
        public static GameObject FindAny(string name) { return s_objects.FirstOrDefault(g => g.name == name); }

        internal static IEnumerable<GameObject> Objects() { return s_objects.Where(g => g.activeInHierarchy).ToList(); }
        internal static IEnumerable<Component> Components() { return Objects().SelectMany(g => g.m_components).ToList(); }

        // Components that are not Behaviours have no enabled switch.
        static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

        static IEnumerable<Component> Running()
        {
            return Components().Where(c => c.m_awoken && !c.m_destroyed && Enabled(c));
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                s_methods[key] = m;
            }
            return m;
        }

        /// <summary>Sends a message by name; an exception is logged, as Unity's console would.</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + c.GetType().Name + "." + name + ")");
            }
            return true;
        }

        internal static void Wake(Component c)
        {
            if (!c.m_awoken) { c.m_awoken = true; Send(c, "Awake"); }
            if (Enabled(c)) Send(c, "OnEnable");
        }

        internal static void Activation(GameObject go, bool active)
        {
            if (go.m_isAsset) return;
            foreach (GameObject g in go.Hierarchy().Where(g => g == go || g.m_active).ToList())
                foreach (Component c in g.m_components.ToList())
                {
                    if (active) Wake(c);
                    else if (c.m_awoken && Enabled(c)) Send(c, "OnDisable");
                }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (Advance(co)) s_coroutines.Add(co);
            return co;
        }

        // Runs a coroutine to its next yield; false once it has ended.
        static bool Advance(Coroutine co)
        {
            co.lastFrame = s_frame;
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.Log(ex.GetType().Name + ": " + ex.Message + " (coroutine of " + co.owner.GetType().Name + ")");
                    return false;
                }
                if (!more) { co.stack.Pop(); continue; }
                if (e.Current is IEnumerator) { co.stack.Push((IEnumerator)e.Current); continue; }
                co.wait = e.Current;
                // Any other yielded value, including a Coroutine returned by StartCoroutine,
                // resumes on the next frame. Unity instead waits for a yielded coroutine to
                // finish.
                if (co.wait is WaitForSeconds) co.resumeAt = s_time + ((WaitForSeconds)co.wait).m_Seconds;
                return true;
            }
            return false;
        }

        static bool Due(double at) { return s_time >= at - 1e-6; }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !s_toDestroy.Contains(obj)) s_toDestroy.Add(obj);
        }

        static void Destroyed(GameObject go, Component only)
        {
            var gos = only == null ? go.Hierarchy().ToList() : new List<GameObject> { go };
            foreach (GameObject g in gos)
            {
                bool active = g.activeInHierarchy;
                foreach (Component c in g.m_components.Where(c => only == null || c == only).ToList())
                {
                    if (active && c.m_awoken && Enabled(c)) Send(c, "OnDisable");
                    if (c.m_awoken) Send(c, "OnDestroy");
                    c.m_destroyed = true;
                }
            }
            if (only != null) { go.m_components.Remove(only); return; }
            foreach (GameObject g in gos) { g.m_destroyed = true; s_objects.Remove(g); }
            if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.name = original.name + "(Clone)";
            copy.m_active = original.m_active;
            if (copy.activeInHierarchy) Activation(copy, true);
            return copy;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, m_active = parent != null && src.m_active };
            dst.transform.CopyLocal(src.transform);
            if (parent != null) { dst.transform.m_parent = parent; parent.m_children.Add(dst.transform); }
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components.Skip(1))
                map[c] = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform.m_children)
                Clone(child.gameObject, dst.transform, map);
            return dst;
        }

        // Serialized fields are copied; references into the copied hierarchy point at the copies.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only Object references and arrays of Objects are remapped. Other arrays,
                    // lists and plain serialized class instances end up shared between the
                    // original and the copy, where Unity gives the copy its own serialized data.
                    // Fields declared on Component and Object are not copied.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object v = f.GetValue(src);
                    Object o = v as Object;
                    Object mapped;
                    if (o != null && map.TryGetValue(o, out mapped)) v = mapped;
                    else if (v is Object[])
                    {
                        var a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) != null && map.TryGetValue((Object)a.GetValue(i), out mapped)) a.SetValue(mapped, i);
                        v = a;
                    }
                    f.SetValue(dst, v);
                }
        }

        /// <summary>One frame: clock, mouse messages, Start, Update, coroutines and Invokes, animators, LateUpdate, OnGUI, destroys.</summary>
        public static void Frame()
        {
            s_frame++;
            s_time = s_frame / 30.0;
            MouseMessages();
            foreach (Component c in Running().Where(c => !c.m_started).ToList())
            {
                c.m_started = true;
                Send(c, "Start");
            }
            Each("Update");
            foreach (Coroutine co in s_coroutines.ToList())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { s_coroutines.Remove(co); continue; }
                if (co.lastFrame == s_frame || (co.wait is WaitForSeconds && !Due(co.resumeAt))) continue;
                if (!Advance(co)) s_coroutines.Remove(co);
            }
            foreach (Invocation i in s_invokes.Where(i => Due(i.due)).ToList())
            {
                s_invokes.Remove(i);
                if (i.owner != null) Send(i.owner, i.method);
            }
            foreach (Animator a in Running().OfType<Animator>()) a.Step(FrameTime);
            Each("LateUpdate");
            Drawn.Clear();
            GUI.BeginFrame();
            foreach (Component c in Running().Where(c => c.m_started).ToList())
            {
                GUI.BeginCall();
                // OnGUI runs once per component per frame, where Unity calls it several times a
                // frame, once per GUI event.
                Send(c, "OnGUI");
            }
            GUI.EndFrame();
            while (s_toDestroy.Count > 0)
            {
                Object o = s_toDestroy[0];
                s_toDestroy.RemoveAt(0);
                if (o.m_destroyed) continue;
                if (o is GameObject) Destroyed((GameObject)o, null);
                else Destroyed(((Component)o).gameObject, (Component)o);
            }
        }

        static void Each(string message)
        {
            foreach (Component c in Running().Where(c => c.m_started).ToList())
                if (!c.m_destroyed && c.gameObject.activeInHierarchy) Send(c, message);
        }

        // OnMouseDown goes to the object under the mouse; OnMouseUp to the one that got OnMouseDown.
        static void MouseMessages()
        {
            // Only OnMouseDown and OnMouseUp are sent here. Unity also sends OnMouseEnter,
            // OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
            Camera cam = Camera.main;
            RaycastHit hit;
            if (Input.s_down && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.s_mouse), out hit))
            {
                s_mouseTarget = hit.collider.gameObject;
                Mouse("OnMouseDown");
            }
            if (Input.s_up && s_mouseTarget != null)
            {
                Mouse("OnMouseUp");
                s_mouseTarget = null;
            }
        }

        static void Mouse(string message)
        {
            foreach (Component c in s_mouseTarget.m_components.ToList())
                if (c is MonoBehaviour && ((Behaviour)c).enabled && s_mouseTarget.activeInHierarchy) Send(c, message);
        }
    }
}
