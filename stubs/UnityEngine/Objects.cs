// A plain stand-in for the game engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour with their lifecycle, coroutines, Instantiate (a deep copy of the hierarchy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.components)
                if (c is T t && c.gameObject.InScene) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>
        /// Clone copies every field with MemberwiseClone, private and unserialized ones included,
        /// unlike Unity, whose Instantiate carries over only serialized fields and leaves the rest
        /// at their defaults.
        /// </summary>
        static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var gos = new List<GameObject>();
            src.Collect(gos);
            foreach (GameObject go in gos)
            {
                map[go] = go.MemberwiseClone();
                foreach (Component c in go.components) map[c] = c.MemberwiseClone();
            }
            foreach (object clone in new List<object>(map.Values)) RemapFields(clone, map);
            foreach (GameObject go in gos)
            {
                GameObject g = (GameObject)map[go];
                g.keep = g.prefab = false;
                Engine.objects.Add(g);
                foreach (Component c in g.components)
                {
                    Engine.components.Add(c);
                    if (c is MonoBehaviour mb) mb.awoken = mb.started = mb.live = false;
                }
            }
            GameObject root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            root.transform.parentT = null;
            root.transform.SetParent(parent, false);
            if (root.activeInHierarchy) Engine.Activate(root);
            return (Object)map[original];
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // points every reference into the copied hierarchy (fields, arrays, lists, delegates, events) at the copy
        internal static void RemapFields(object obj, Dictionary<object, object> map)
        {
            Type type = obj.GetType();
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) fields.Add(f);
                fieldCache[type] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(obj), nv = Remap(v, map);
                if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Delegate d)
            {
                Delegate[] calls = d.GetInvocationList();
                bool changed = false;
                for (int i = 0; i < calls.Length; i++)
                {
                    if (calls[i].Target != null && map.TryGetValue(calls[i].Target, out object target))
                    {
                        calls[i] = Delegate.CreateDelegate(d.GetType(), target, calls[i].Method);
                        changed = true;
                    }
                }
                return changed ? Delegate.Combine(calls) : d;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(Remap(item, map));
                return list;
            }
            if (v is Events.UnityEventBase e)
            {
                object copy = e.Copy();
                RemapFields(copy, map);
                return copy;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool self = true, keep, prefab;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transformComponent.parentT == null || transformComponent.parentT.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && activeInHierarchy && !transform.root.gameObject.prefab;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transformComponent = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transformComponent);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was == activeInHierarchy || transform.root.gameObject.prefab) return;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !transform.root.gameObject.prefab) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var gos = new List<GameObject>();
            Collect(gos);
            var list = new List<T>();
            foreach (GameObject go in gos)
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // this object and its descendants, depth first
        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/', 2);
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                foreach (GameObject go in Engine.objects)
                    if (go.name == name && go.InScene) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transformComponent;

        public override string name
        {
            get => go != null ? go.name : base.name;
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go != null && go.InScene)
                {
                    if (value) Engine.Wake(mb);
                    else Engine.Sleep(mb);
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        /// <summary>
        /// The first step runs at once even on an inactive object, unlike Unity, which logs an
        /// error and does not start a coroutine on an inactive GameObject.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.Step(c);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int readyFrame;

        /// <summary>
        /// Done purely by frame count, once the frame counter reaches readyFrame, and no work is
        /// actually performed.
        /// </summary>
        public bool isDone => Engine.frameCount >= readyFrame;
    }
}
