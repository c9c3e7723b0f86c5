// Stand-in for the Unity engine: the scene graph (objects, components, transforms) and MonoBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        /// <summary>
        /// Destruction happens at once here, unlike Unity, which destroys objects at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() { m_destroyed = true; }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.m_destroyed;
            bool bn = ReferenceEquals(b, null) || b.m_destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            if (gameObject != null) gameObject.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls Start, Update, OnGUI, OnApplicationPause and OnDestroy by name; EngineHost does
    /// that for every live behaviour, in the order they were added.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal override void OnDestroyed()
        {
            EngineHost.Send(this, "OnDestroy");
            base.OnDestroyed();
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every live object, in creation order: what `dump` walks.</summary>
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        bool m_active = true;

        public string tag = "";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            m_components.Add(transform);
            s_all.Add(this);
        }

        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value) { m_active = value; }
        /// <summary>
        /// Only this object is set here; Unity's SetActiveRecursively also sets every child.
        /// </summary>
        public void SetActiveRecursively(bool value) { m_active = value; }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            m_components.Add(c);
            if (c is MonoBehaviour) EngineHost.Register((MonoBehaviour)c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_components) if (c is T) return (T)c;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in s_all) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal override void OnDestroyed()
        {
            foreach (Transform child in transform.m_children.ToArray()) Destroy(child.gameObject);
            foreach (Component c in m_components.ToArray()) if (c != transform) Destroy(c);
            if (transform.parent != null) transform.parent.m_children.Remove(transform);
            s_all.Remove(this);
            base.OnDestroyed();
        }
    }

    /// <summary>Position and scale in screen pixels; a child's position is relative to its parent's.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }
        /// <summary>As in Unity, the world position stays.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            position = world;
        }
        public Transform GetChild(int i) { return m_children[i]; }
        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a parent's scale scales its
            // children's offsets.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }
    }
}
