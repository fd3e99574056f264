// Stand-in for Unity's scene objects: GameObject, Component, Transform, Behaviour and the object
// lookups, Instantiate with reference remapping, and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed)
                            return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        public static void Destroy(Object obj)
        {
            // In this stub a component is flagged destroyed at once, so it compares equal to null
            // right away, while Unity waits until the end of the current frame.
            if (obj is GameObject go)
                Engine.DestroyObject(go);
            else if (obj != null)
                obj.destroyed = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component c)
                        CopyFields(c, (Component)pair.Value, map);
                clone.transform.SetParent(parent, false);
            }
            finally
            {
                Engine.building--;
            }
            Engine.Register(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            // In this stub the clone keeps the source's name; Unity appends "(Clone)" to the name
            // of the instantiated root.
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.activeSelfValue = source.activeSelf;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components)
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.Attach(copy);
                    map[c] = copy;
                }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool isEngine(Type t) => t.Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(isEngine(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // In this stub, values that are not engine objects (plain serializable classes, lists
            // of numbers) are shared by reference with the original, while Unity gives the clone
            // its own copy.
            return value;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized]
        internal List<Component> components = new List<Component>();
        [NonSerialized]
        internal bool activeSelfValue = true;
        [NonSerialized]
        internal bool isPrefab;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = Array.Exists(components, t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            Attach((Component)Activator.CreateInstance(transformType, true));
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    Attach((Component)Activator.CreateInstance(type, true));
            if (Engine.building == 0)
                Engine.Register(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy && !isPrefab)
                Engine.ActiveChanged(this, value);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && !isPrefab && Engine.building == 0)
                Engine.Added(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (var c in components)
                if (c is T t)
                    found.Add(t);
            foreach (var child in transform.children)
                child.gameObject.Collect(found, includeInactive);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        [NonSerialized]
        internal Transform parentValue;
        [NonSerialized]
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// In this stub only a direct child's name matches; Unity also accepts a slash-separated
        /// path to deeper descendants.
        /// </summary>
        public Transform Find(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // In this stub the world position applies the parents' scale but ignores their
            // rotation, unlike Unity, which rotates the local offset by the parent's rotation.
            get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
            set { localPosition = parentValue == null ? value : Divide(value - parentValue.position, parentValue.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            // In this stub world angles are parent and local angles added per axis, while Unity
            // composes the rotations as quaternions.
            get { return parentValue == null ? localEulerAngles : parentValue.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentValue == null ? value : value - parentValue.eulerAngles; }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position, scale = lossyScale;
            if (parentValue != null)
                parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy && !gameObject.isPrefab && Engine.building == 0)
                Engine.ActiveChanged(gameObject, !wasActive);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// In this stub this is a plain value unrelated to localPosition, while Unity derives it
        /// from localPosition and the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub setting this triggers nothing by itself; in Unity, changing it calls
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }
}
