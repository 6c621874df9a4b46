// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the scene registry and messages of Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_destroyed, bn = (object)b == null || b.m_destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Player.Destroy(obj); }
        /// <summary>
        /// This does nothing here, unlike Unity, which moves the object out of the loaded scene.
        /// Player.Reset still clears it with everything else.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Player.Components().OfType<T>().FirstOrDefault();
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied. Passing a component fails the cast, where Unity
            // would copy the component's object and return the copied component.
            return Player.Instantiate((GameObject)original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_isAsset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Player.s_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return m_active && !m_destroyed && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) Player.Activation(this, !was);
        }

        internal Component Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type need = r.m_Type0 == typeof(Collider) ? typeof(BoxCollider) : r.m_Type0;
                if (GetComponent(r.m_Type0) == null) AddComponent(need);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            // Any Transform type replaces the current one here, even a second plain Transform,
            // which Unity refuses to add.
            if (c is Transform)
            {
                // A RectTransform takes the place of the plain Transform.
                var t = (Transform)c;
                t.CopyLocal(transform);
                t.m_parent = transform.m_parent;
                t.m_children.AddRange(transform.m_children);
                foreach (Transform child in t.m_children) child.m_parent = t;
                if (t.m_parent != null) t.m_parent.m_children[t.m_parent.m_children.IndexOf(transform)] = t;
                m_components[0] = c;
                c.m_gameObject = this;
            }
            else Attach(c);
            if (activeInHierarchy && !m_isAsset) Player.Wake(c);
            return c;
        }

        Component GetComponent(Type t) { return m_components.FirstOrDefault(t.IsInstanceOfType); }
        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, whereas Unity's default skips components on
            // inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform c in transform.m_children.ToList())
                foreach (GameObject g in c.gameObject.Hierarchy()) yield return g;
        }

        /// <summary>
        /// This matches the whole name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) { return Player.Objects().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Player.Objects().FirstOrDefault(g => g.tag == tag); }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_components.ToList())
                    received |= Player.Send(c, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken, m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_awoken && gameObject.activeInHierarchy) Player.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Player.s_invokes.Add(new Player.Invocation(this, methodName, Player.s_time + time)); }
        public void CancelInvoke(string methodName) { Player.s_invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null));
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int lastFrame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
