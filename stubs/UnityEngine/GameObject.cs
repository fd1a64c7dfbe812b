// Stand-in for Unity's GameObject, Component and Transform: a tree of named objects with
// active state (an inactive parent hides its children), components found by type, Find by
// name (active objects only) and FindChild (direct children, inactive too). No rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroyOnLoad;

        // A new root object in the current scene.
        public GameObject(string name) : this(name, null)
        {
        }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            transform = (Transform)AddRaw(typeof(Transform));
            transform.parentT = parent;
            if (parent != null)
                parent.children.Add(transform);
            else
                Engine.roots.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            activeSelfFlag = value;
            Engine.SyncTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake and OnEnable at once when the object is active (deferred while a scene is built).
        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            if (c is MonoBehaviour mb)
                Engine.Sync(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            GameObject outer = Engine.adding;
            Engine.adding = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Engine.adding = outer;
            }
            components.Add(c);
            if (c is MonoBehaviour mb)
                Engine.behaviours.Add(mb);
            return c;
        }

        // Depth-first over the roots in creation order; inactive objects and their children are skipped.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeSelfFlag || go.destroyed)
                return null;
            if (go.name == name)
                return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        protected Component()
        {
            gameObject = Engine.adding;
        }

        public GameObject gameObject { get; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public sealed class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);

        public Transform parent
        {
            get { return parentT; }
            // Setting parent keeps the local position, scale and rotation as they were. In Unity
            // this setter, like SetParent(parent), keeps the world position instead, so the local
            // values change.
            set { SetParent(value); }
        }

        // Children keep attach order; the local position stays as it was.
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentT))
                return;
            if (parentT != null)
                parentT.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentT = parent;
            if (parent != null)
                parent.children.Add(this);
            else
                Engine.roots.Add(gameObject);
            Engine.SyncTree(gameObject);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws the list's ArgumentOutOfRangeException here, where
            // Unity throws its own exception for a child out of bounds.
            return children[index];
        }

        // A direct child by name, inactive ones too.
        public Transform FindChild(string name)
        {
            // Only direct children are searched, by exact name. Unity's FindChild, like
            // Transform.Find, also accepts a slash-separated path such as "a/b", which never
            // reaches a grandchild here.
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }
    }
}
