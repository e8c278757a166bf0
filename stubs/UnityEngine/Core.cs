// Stand-in for the game engine's object model (UnityEngine): objects, components, transforms and
// scripts, with only the members the game's scripts call. Not the engine: the frame loop that drives
// it is in Engine.cs, and the start (host/) builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o) { Engine.Destroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) Engine.KeepOnLoad(go.transform.root.gameObject);
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.AllObjects(false).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
        /// <summary>
        /// Position and rotation are ignored and the copy keeps the original's local position,
        /// where Unity places it at the given position.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.Instantiate(source);
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf((Component)(Object)original)] as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform here. In Unity only UI objects do, and others get
            // a plain Transform.
            transform = new RectTransform();
            transform.owner = this;
            components.Add(transform);
            if (register) Engine.AddRoot(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null ? Engine.InScene(this) : transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Enabled(this);
            else if (was && !activeInHierarchy) Engine.Disabled(this);
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// No Awake or OnEnable is sent, though Start still follows next frame. Unity sends Awake
        /// and OnEnable at once on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

        /// <summary>An active object of the scene by name.</summary>
        public static GameObject Find(string name)
        {
            // Only a whole name matches here, while Unity's Find also takes a path with '/'.
            return Engine.AllObjects(false).FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        internal virtual Component CloneFor(GameObject target)
        {
            var c = (Component)MemberwiseClone();
            c.owner = target;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, which Unity's enabled
        /// setter does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition = Vector3.zero;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 position
        {
            // Parent scale is ignored, unlike Unity: local (1, 0, 0) under a parent at (5, 0, 0)
            // with scale 2 gives (6, 0, 0) here and (7, 0, 0) in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Local position is kept, so the world position moves. Unity's SetParent keeps the world
        /// position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.AddRoot(gameObject);
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Enabled(gameObject);
            else if (was && !now) Engine.Disabled(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        /// <summary>A child by name, or a path of names separated by '/'; inactive children too.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        internal T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy && Engine.InScene(root.gameObject)) return default(T);
            T own = gameObject.GetComponent<T>();
            if (own != null) return own;
            foreach (Transform c in children)
            {
                if (!c.gameObject.activeSelf) continue;
                T found = c.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform { }

    public class Collider : Component { }
}
