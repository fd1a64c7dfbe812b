// Stand-in for Unity's UnityEngine.Object: a name, Unity's "destroyed equals null" comparison,
// Instantiate (clones a whole object tree and the components' fields, references into the
// template pointing at the clones), Destroy at the end of the frame and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity copies a component's serialized fields, which include private fields marked
    /// SerializeField and exclude public ones marked NonSerialized. This stub instead copies every
    /// public field of the game's classes, whatever their attributes, and no private field of
    /// theirs.
    /// </summary>
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            while (go.transform.parent != null)
                go = go.transform.parent.gameObject;
            go.dontDestroyOnLoad = true;
        }

        // Destroyed at the end of the frame (OnDisable, OnDestroy), as in Unity.
        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.pendingDestroy.Contains(obj))
                Engine.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            Engine.suspend++;
            GameObject clone;
            try
            {
                clone = CloneTree(root, null, map, pairs);
                foreach (Component c in pairs)
                    CopyFields(c, (Component)map[c], map);
            }
            finally
            {
                Engine.suspend--;
            }
            clone.name = root.name + "(Clone)";
            // Awake/OnEnable of the clone's active components at once, as in Unity.
            foreach (Component c in pairs)
                if (map[c] is MonoBehaviour mb)
                    Engine.Sync(mb);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(src.name, parent);
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c is Transform t)
                {
                    go.transform.localPosition = t.localPosition;
                    go.transform.localScale = t.localScale;
                    go.transform.localRotation = t.localRotation;
                    map[t] = go.transform;
                    continue;
                }
                Component copy = go.AddRaw(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Stub classes (this assembly): all their instance fields; the game's classes: public fields.
        // The engine's own bookkeeping (Object, Component, Behaviour, MonoBehaviour) is never copied.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == stubs || f.IsPublic)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v)
                    copy.Add(CopyValue(e, map));
                return copy;
            }
            // Any other class instance comes back as the same reference, so the template and the
            // clone share it. Unity copies a field of a serializable class by value instead.
            return v;
        }
    }
}
