// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and the attributes the scripts use). Objects live in the
// Host's current scene; a destroyed object compares equal to null and tests false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string ownName;
        public virtual string name { get => ownName; set => ownName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }
        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent);
        public static Object FindObjectOfType(Type type) =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.objects.Add(this);
            bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            Add(rect ? new RectTransform() : new Transform());
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Awaken(this);
        }

        Component Add(Component c)
        {
            c.go = this;
            Cloner.FillDefaults(c);
            components.Add(c);
            if (c is MonoBehaviour m) Host.behaviours.Add(m);
            return c;
        }
        public Component AddComponent(Type t)
        {
            var c = Add((Component)Activator.CreateInstance(t, true));
            if (activeInHierarchy) Host.Awaken(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddClone(Type t) => Add((Component)Activator.CreateInstance(t, true));
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SendMessage(string method, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                if (!c.destroyed) Host.CallByName(c, method, value);
        }

        // By name, or by a path that the object's own chain of names ends with ("/A/B" from a root).
        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(g => g.activeInHierarchy && Host.PathMatches(g, name));
        public static GameObject FindWithTag(string tag) =>
            Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void SendMessage(string method, object value = null) => go.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Only the flag changes in this stub, unlike Unity, which calls OnEnable or OnDisable when
        /// enabled changes.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void Invoke(string method, float time) => Host.After(time, this, () => Host.CallByName(this, method, null));
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentT;
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;

        // World position is the parent's world position plus the local position (no parent scale or rotation).
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            // The value is stored as the local rotation even under a parent, unlike Unity, which
            // removes the parent's rotation first. Reading rotation back under a rotated parent
            // then gives a different value.
            set => localRotation = value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (p != null && go.activeInHierarchy) Host.Awaken(go);
        }
        public void SetAsFirstSibling()
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part && !c.destroyed);
                if (t is null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            // Here anchoredPosition is just the x and y of localPosition, unlike Unity, where it
            // is measured from the anchors' reference point and so depends on the anchors and
            // pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// The rect is always centred and sized by sizeDelta in this stub, unlike Unity, where its
        /// size and position also depend on the anchors and pivot. rect.width equals sizeDelta.x
        /// here even for stretched anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    // Instantiate: copies a hierarchy and its components' serialized fields; references that point
    // inside the copied hierarchy are pointed at the copies.
    static class Cloner
    {
        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            var srcGo = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            Host.building++;
            GameObject copy;
            try { copy = CopyTree(srcGo, map); CopyFields(map); }
            finally { Host.building--; }
            copy.name = srcGo.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.transform.localPosition = srcGo.transform.position;
            Host.Awaken(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform.GetType()) { tag = src.tag };
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localScale = src.transform.localScale;
            dst.transform.localRotation = src.transform.localRotation;
            if (src.transform is RectTransform r) ((RectTransform)dst.transform).sizeDelta = r.sizeDelta;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed)) map[c] = dst.AddClone(c.GetType());
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        static void CopyFields(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyObject(c, pair.Value, map);
        }

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly))
                        yield return f;
        }

        // As Unity's serializer does, a serialized field of a plain serializable class is never null.
        internal static void FillDefaults(Component c)
        {
            foreach (var f in Serialized(c.GetType()))
                if (f.GetValue(c) is null && f.FieldType.IsClass && f.FieldType.IsSerializable && !f.FieldType.IsArray
                    && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract
                    && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
        }

        static void CopyObject(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, Convert(f.GetValue(src), map));
        }

        static object Convert(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate d:
                    return d.Target is Object t && map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Convert(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Convert(e, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsClass && type.IsSerializable)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyObject(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
