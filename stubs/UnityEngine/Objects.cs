// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject
// (native in Unity), with the serializer's fill of new scripts and Instantiate's cloning of hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Takes only a GameObject original here, through the cast to GameObject, unlike Unity,
        /// which also accepts a component and returns the matching component on the cloned object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
            => Cloner.Instantiate(original, position, rotation, parent);

        // At the end of the frame, t seconds (scaled) later.
        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyLater(obj, t);

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Engine.Add(this, typeof(Transform), false);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.ActiveChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T), true);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }


        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: changing it sends no OnEnable or OnDisable, whereas Unity sends them
        /// to a MonoBehaviour when its enabled state changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once; ends with its object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The object's active state is not checked here, whereas Unity refuses to start a
            // coroutine on an inactive object and logs an error.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only fills the serialized fields here; Unity also calls Awake and OnEnable on the new
        /// instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Serializer.Fill(Activator.CreateInstance(typeof(T), true), 0);
    }

    // What Unity's serializer does to a new script or asset: fields it serializes that are null are filled.
    internal static class Serializer
    {
        // Public or [SerializeField], not static, readonly or [NonSerialized]; declared on the type or its bases.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
                }
            }
        }

        // A [Serializable] class or struct of the game (not an engine Object, not a .NET type).
        internal static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(object).Assembly
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t);

        internal static object Fill(object obj, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                object n = Make(f.FieldType, v, depth);
                if (!ReferenceEquals(n, v) || f.FieldType.IsValueType) f.SetValue(obj, n);
            }
            return obj;
        }

        static object Make(Type t, object v, int depth)
        {
            if (depth >= 10) return v;
            if (v != null) return Plain(v.GetType()) ? Fill(v, depth + 1) : v;
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) return Activator.CreateInstance(t);
            if (Plain(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) return Fill(Activator.CreateInstance(t), depth + 1);
            return null;
        }
    }

    // Instantiate: clones a hierarchy, copying fields and pointing references within it at the clone's counterparts.
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject;
            GameObject root = Tree(source, map);
            root.name = source.name + "(Clone)";
            root.transform.Attach(parent);
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Copy(c, pair.Value, c is MonoBehaviour ? Serializer.Fields(c.GetType()) : EngineFields(c.GetType()), map, 0);
                }
            }
            Engine.ActiveChanged(root);
            return (T)map[original];
        }

        static GameObject Tree(GameObject g, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
            c.transform.localPosition = g.transform.localPosition;
            c.transform.rotation = g.transform.rotation;
            c.transform.localScale = g.transform.localScale;
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (Component comp in g.components)
            {
                if (!(comp is Transform)) map[comp] = Engine.Add(c, comp.GetType(), false);
            }
            foreach (Transform child in g.transform.children)
            {
                Tree(child.gameObject, map).transform.Attach(c.transform);
            }
            return c;
        }

        // An engine component's state: every instance field below Component except [NonSerialized] ones.
        static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
                }
            }
        }

        static void Copy(object from, object to, IEnumerable<FieldInfo> fields, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in fields)
            {
                f.SetValue(to, Value(f.GetValue(from), map, depth));
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 10) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is UnityEventBase) return Activator.CreateInstance(t);
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(Value(e, map, depth + 1));
                return n;
            }
            if (v is IDictionary dict)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) n[e.Key] = Value(e.Value, map, depth + 1);
                return n;
            }
            if (Serializer.Plain(t))
            {
                object n = t.IsValueType ? v : Activator.CreateInstance(t, true);
                Copy(v, n, Serializer.Fields(t), map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
