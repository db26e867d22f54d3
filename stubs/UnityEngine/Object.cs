// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform and RectTransform. Lifetimes and messages are run by
// Engine (Engine.cs); a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FindObjectsInactive { Exclude, Include }

    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public string name
        {
            get => this is Component component ? component.gameObject.name : _name;
            set
            {
                if (this is Component component) component.gameObject.name = value;
                else _name = value;
            }
        }

        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the name, where Unity's Object.ToString also appends the type in brackets.
        /// </summary>
        public override string ToString() => name;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// Any object marks its root to be kept, with its whole tree; Unity applies
        /// DontDestroyOnLoad only to root objects or components on them and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).transform.Root.gameObject._keep = true;

        /// <summary>Keeps the original's local position under the parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Clone(original, null, position);
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// sortMode is ignored, so the order is whatever Engine.Live yields; Unity orders by
        /// instance ID when InstanceID is passed.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            Engine.Live<T>(findObjectsInactive == FindObjectsInactive.Include).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _template, _dormant, _keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            _transform.Attach(this);
            _components.Add(_transform);
            Engine.Created(this);
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform => _transform;
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent is null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the RequireComponent types first, as Unity does.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) is null) AddComponent(needed);

            if (type == typeof(RectTransform)) return _transform is RectTransform ? _transform : _transform.ToRect();

            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            _components.Add(component);
            Engine.InitSerialized(component);
            if (component is MonoBehaviour behaviour) Engine.Sync(behaviour);
            return component;
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        public T GetComponent<T>() => GetComponent(typeof(T)) is T found ? found : default;
        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component is object;
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject gameObject) => _gameObject = gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject._transform;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour behaviour) Engine.Sync(behaviour);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy && !_destroyed;
    }

    /// <summary>
    /// Its messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnMouseEnter,
    /// OnMouseExit) are found by name, private ones and base classes' too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awake, _on, _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine._stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var routine in Engine._routines)
                if (routine._owner == this) routine._stopped = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            Engine.InitSerialized(asset);
            return asset;
        }
    }

    /// <summary>World position is the parent's position plus the local position; rotation and
    /// scale are stored, not composed.</summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        internal Transform Root => _parent is null ? this : _parent.Root;
        private List<Transform> Siblings => _parent?._children ?? (gameObject._template ? new List<Transform>() : Engine._roots);

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            Siblings.Remove(this);
            _parent = newParent;
            Siblings.Add(this);
            position = world;
            Engine.Sync(gameObject);
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        /// <summary>Swaps this transform for a RectTransform holding the same place.</summary>
        internal RectTransform ToRect()
        {
            var rect = new RectTransform { _parent = _parent, _children = _children, localPosition = localPosition, rotation = rotation, localScale = localScale };
            rect.Attach(gameObject);
            var siblings = Siblings;
            siblings[siblings.IndexOf(this)] = rect;
            foreach (var child in _children) child._parent = rect;
            gameObject._components[gameObject._components.IndexOf(this)] = rect;
            gameObject._transform = rect;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
    }
}
