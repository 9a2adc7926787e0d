// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and Transform, with the lifecycle calls the engine makes on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        private string _name = "";

        public Object()
        {
            live.Add(this);
        }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        /// <summary>
        /// Gives the bare name, while Unity's Object.ToString adds the type in parentheses after
        /// it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object o)
        {
            if (o) Engine.pendingDestroy.Add(o);
        }

        /// <summary>There is one scene, so nothing is ever loaded over this object.</summary>
        public static void DontDestroyOnLoad(Object o)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (var o in live.ToArray())
            {
                var go = o is Component c ? c.gameObject : o as GameObject;
                if (o is T t && !o.destroyed && (includeInactive || go == null || go.activeInHierarchy)) found.Add(t);
            }

            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Puts the clone at the origin with no rotation, whereas Unity's one-argument
            // Instantiate keeps the original's position and rotation.
            return Instantiate(original, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Clones the GameObject with its children and components; references inside the cloned
        /// hierarchy point at the clone's own objects, and lists and arrays are copied.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only GameObjects and components can be cloned here. Unity's Instantiate also copies
            // other objects, such as a ScriptableObject, for which this cast throws.
            var source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var copy in map.Values) Remap(copy, map);
            clone.transform.localPosition = position;
            clone.transform.rotation = rotation;
            Engine.Refresh(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source, map);
            go.transform._parent = parent;
            if (parent != null) parent.children.Add(go.transform);
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        internal Object CloneShallow()
        {
            // The copy keeps every field of the source, private unserialized ones included, and
            // shares any nested non-Object class instance with it. Unity's Instantiate copies
            // serialized data only, so nested serializable objects are fresh copies and
            // unserialized fields are not carried over.
            var copy = (Object)MemberwiseClone();
            live.Add(copy);
            return copy;
        }

        private static void Remap(object copy, Dictionary<object, object> map)
        {
            for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.DeclaringType == typeof(Transform) || field.DeclaringType == typeof(GameObject)) continue;
                    var value = field.GetValue(copy);
                    if (value is Array array)
                    {
                        var newArray = (Array)array.Clone();
                        if (newArray.Rank == 1)
                            for (int i = 0; i < newArray.Length; i++) newArray.SetValue(Mapped(newArray.GetValue(i), map), i);
                        field.SetValue(copy, newArray);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var newList = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list) newList.Add(Mapped(item, map));
                        field.SetValue(copy, newList);
                    }
                    else if (value is Object)
                    {
                        field.SetValue(copy, Mapped(value, map));
                    }
                }
            }
        }

        private static object Mapped(object value, Dictionary<object, object> map)
        {
            return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeInHierarchyState;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // A new GameObject gets a RectTransform here, whereas in Unity it gets a plain
            // Transform.
            components.Add(new RectTransform { gameObject = this });
        }

        internal GameObject(GameObject source, Dictionary<object, object> map)
        {
            name = source.name;
            _activeSelf = source._activeSelf;
            map[source] = this;
            foreach (var component in source.components)
            {
                var copy = (Component)component.CloneShallow();
                copy.gameObject = this;
                if (copy is Transform t) t.children = new List<Transform>();
                if (copy is MonoBehaviour mb) mb.ResetLifecycle();
                components.Add(copy);
                map[component] = copy;
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The old form of activeSelf.</summary>
        public bool active
        {
            get { return _activeSelf; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            Serializer.FillNulls(component);
            components.Add(component);
            if (component is MonoBehaviour mb && activeInHierarchyState) Engine.Wake(mb);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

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

        /// <summary>
        /// Searches every child, active or not. Unity's GetComponentInChildren without arguments
        /// skips inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.children)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }

            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t._parent)
            {
                var found = t.GetComponent<T>();
                if (found != null) return found;
            }

            return default;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchyState)
                {
                    if (value) Engine.Wake(mb);
                    else mb.Call("OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void ResetLifecycle()
        {
            awoken = false;
            started = false;
        }

        /// <summary>Calls the most-derived method of that name, at any access level.</summary>
        internal bool Call(string method)
        {
            var info = Engine.FindMethod(GetType(), method);
            if (info == null) return false;
            try
            {
                info.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }

            return true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((Time.time + time, this, methodName));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable runs here, while Unity calls both on a ScriptableObject it
            // creates.
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillNulls(instance);
            return instance;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;
        /// <summary>
        /// One Euler angle per transform, not combined with any parent's, whereas Unity's
        /// eulerAngles and rotation are world-space and include the parents' rotation.
        /// </summary>
        public Vector3 eulerAngles;

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// worldPositionStays is ignored and localPosition is kept. When it is true, Unity instead
        /// changes the local values so the world position stays the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            Engine.Refresh(gameObject);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// Leaves no public or [SerializeField] list, array or string null, as Unity's serializer does.
    /// </summary>
    internal static class Serializer
    {
        internal static void FillNulls(object target)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.IsNotSerialized || field.IsInitOnly || field.GetValue(target) != null) continue;
                    var fieldType = field.FieldType;
                    if (fieldType == typeof(string))
                        field.SetValue(target, "");
                    else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
                        field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                        field.SetValue(target, Activator.CreateInstance(fieldType));
                }
            }
        }
    }
}
