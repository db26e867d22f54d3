// Stand-in for the Unity player itself; not part of Unity's API. The host (example/) registers the
// scenes and assets here and runs the frames; the rest of stubs/ calls in here for lifetimes, time,
// coroutines and motions. A frame: Start, Update, coroutines, motions, nav agents, pointer enter
// and exit, destroys, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances game time by exactly this step whatever the wall clock does, while
        /// Unity's player measures each frame's real duration.
        /// </summary>
        public const float FrameTime = 0.02f;

        /// <summary>Where the Debug log and the sounds played are written.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>The file that PlayerPrefs.Save writes and the next run reads.</summary>
        public static string PrefsFile = "PlayerPrefs.txt";
        public static bool HasQuit { get; internal set; }
        public static Texture2D CursorTexture { get; internal set; }
        /// <summary>The UI object under the pointer, if any.</summary>
        internal static GameObject PointerTarget { get; private set; }
        public static Scene ActiveScene { get; private set; }

        internal static readonly List<Transform> _roots = new List<Transform>();
        internal static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static readonly List<(string name, Action build)> _scenes = new List<(string, Action)>();
        private static readonly Dictionary<string, List<Object>> _resources = new Dictionary<string, List<Object>>();
        private static readonly List<Object> _doomed = new List<Object>();
        private static readonly List<(int id, double start, float duration, Action<float> apply)> _motions = new List<(int, double, float, Action<float>)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building, _assets;
        private static int? _nextScene;
        private static int _frame, _lastMotion;
        private static GameObject _hoveredUI;
        private static Collider2D _hoveredCollider;

        /// <summary>
        /// There is no time scale, so nothing can slow or pause game time as Unity's Time.timeScale
        /// can.
        /// </summary>
        internal static double Now => _frame * 0.02;

        /// <summary>Every live object, parents before their children.</summary>
        public static IEnumerable<GameObject> Objects => Hierarchy(_roots).Where(go => !go._dormant).ToList();

        /// <summary>Destroys every object and forgets the scenes, resources, time and input.</summary>
        public static void Reset()
        {
            foreach (var root in _roots.ToArray()) DestroyNow(root.gameObject);
            Flush();
            _roots.Clear();
            _routines.Clear();
            _motions.Clear();
            _scenes.Clear();
            _resources.Clear();
            _nextScene = null;
            _frame = 0;
            HasQuit = false;
            CursorTexture = null;
            PointerTarget = _hoveredUI = null;
            _hoveredCollider = null;
            ActiveScene = new Scene(-1, "");
            Input.Clear();
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Forget();
        }

        /// <summary>Registers a scene under the next build index.</summary>
        public static void AddScene(string name, Action build) => _scenes.Add((name, build));

        public static void AddResource(string folder, Object asset)
        {
            if (!_resources.TryGetValue(folder, out var assets)) _resources[folder] = assets = new List<Object>();
            assets.Add(asset);
        }

        internal static IEnumerable<Object> Resources(string folder) =>
            _resources.TryGetValue(folder, out var assets) ? assets : Enumerable.Empty<Object>();

        /// <summary>Objects made inside are prefabs: templates outside any scene that never wake.</summary>
        public static void CreateAssets(Action make)
        {
            _assets = true;
            try { make(); }
            finally { _assets = false; }
        }

        public static void PressKey(KeyCode key) => Input._keys.Add(key);

        public static void PressMouse(int button) => Input._down[button] = Input._held[button] = true;

        public static void PointAt(GameObject ui)
        {
            PointerTarget = ui;
            var position = ui.transform.position;
            Input.mousePosition = new Vector3(position.x, position.y, 0);
        }

        public static void PointAt(Vector2 world)
        {
            PointerTarget = null;
            var screen = Camera.main.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        }

        public static void Frame()
        {
            _frame++;
            foreach (var behaviour in Behaviours())
                if (behaviour._on && !behaviour._started)
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            // Update runs in hierarchy order here; DefaultExecutionOrder is read only when a scene
            // wakes, while Unity applies it to Update as well.
            foreach (var behaviour in Behaviours())
                if (behaviour._on && behaviour._started) Send(behaviour, "Update");

            foreach (var routine in _routines.ToArray())
            {
                if (routine._stopped || !Object.Alive(routine._owner) || !routine._owner.gameObject.activeInHierarchy) routine._stopped = true;
                else if (_frame >= routine._readyFrame && Now + 1e-6 >= routine._resumeAt && (routine._until == null || routine._until())) Step(routine);
            }
            _routines.RemoveAll(routine => routine._stopped);

            foreach (var motion in _motions.ToArray())
            {
                var t = motion.duration <= 0 ? 1f : (float)Math.Min(1, (Now - motion.start) / motion.duration);
                if (!Guard(() => motion.apply(t)) || t >= 1) _motions.Remove(motion);
            }

            foreach (var agent in Live<NavMeshAgent>(false).ToList()) agent.Step();
            Hover();
            Flush();
            if (_nextScene is int next)
            {
                _nextScene = null;
                LoadScene(next);
            }
            // Clearing here makes a pressed key or button last exactly one frame, held buttons
            // included, so GetMouseButton is true only in the frame the host presses it, while in
            // Unity it stays true for as long as the button is held.
            Input.Clear();
        }

        /// <summary>Unloads the scene (but DontDestroyOnLoad objects), builds the new one and wakes it,
        /// all in execution order.</summary>
        public static void LoadScene(int index)
        {
            // A root that an OnDestroy makes during the unload (a captive let go) is the old scene's too.
            while (_roots.Find(root => !root.gameObject._keep && !root.gameObject._destroyed) is Transform root)
                DestroyNow(root.gameObject);
            Flush();
            ActiveScene = new Scene(index, _scenes[index].name);
            _building = true;
            try { _scenes[index].build(); }
            finally { _building = false; }

            var woken = Hierarchy(_roots).Where(go => go._dormant).ToList();
            foreach (var go in woken) go._dormant = false;
            var order = woken.SelectMany(go => go._components.OfType<MonoBehaviour>())
                .OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0).ToList();
            foreach (var behaviour in order) Sync(behaviour);
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= _scenes.Count) Debug.LogError($"Cannot load scene: Invalid scene index ({index}).");
            else _nextScene = index;
        }

        internal static void RequestScene(string name)
        {
            var index = _scenes.FindIndex(scene => scene.name == name);
            if (index < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            else _nextScene = index;
        }

        internal static void Created(GameObject go)
        {
            go._template = _assets;
            go._dormant = _building;
            if (!_assets) _roots.Add(go.transform);
        }

        internal static IEnumerable<T> Live<T>(bool includeInactive) =>
            Objects.Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go._components)
                .Where(c => !c._destroyed).OfType<T>();

        private static IEnumerable<GameObject> Hierarchy(IEnumerable<Transform> level)
        {
            foreach (var transform in level.ToArray())
            {
                if (transform.gameObject._destroyed) continue;
                yield return transform.gameObject;
                foreach (var child in Hierarchy(transform._children)) yield return child;
            }
        }

        private static List<MonoBehaviour> Behaviours() => Objects.SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Brings a hierarchy's behaviours in line with its active state.</summary>
        internal static void Sync(GameObject go)
        {
            if (go._template || go._dormant || go._destroyed) return;
            foreach (var behaviour in go._components.OfType<MonoBehaviour>().ToList()) Sync(behaviour);
            foreach (var child in go._transform._children.ToList()) Sync(child.gameObject);
        }

        /// <summary>Awake once the object is first active, then OnEnable or OnDisable as its state
        /// changes.</summary>
        internal static void Sync(MonoBehaviour behaviour)
        {
            var go = behaviour.gameObject;
            if (go._template || go._dormant || go._destroyed || behaviour._destroyed) return;
            if (!behaviour._awake && go.activeInHierarchy)
            {
                behaviour._awake = true;
                Send(behaviour, "Awake");
            }
            var on = behaviour._awake && behaviour.isActiveAndEnabled;
            if (on == behaviour._on) return;
            behaviour._on = on;
            Send(behaviour, on ? "OnEnable" : "OnDisable");
        }

        internal static void Send(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!_messages.TryGetValue(key, out var method))
            {
                // Only parameterless methods are found, so a Unity message that takes an argument
                // is never delivered through here.
                for (var type = component.GetType(); method == null && type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _messages[key] = method;
            }
            if (method != null) Guard(() => method.Invoke(component, null));
        }

        /// <summary>Logs an exception instead of throwing it, as the player does.</summary>
        private static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
                return false;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine routine)
        {
            if (!Guard(() => routine._ran = routine._routine.MoveNext()) || !routine._ran)
            {
                routine._stopped = true;
                return;
            }
            routine._readyFrame = _frame + 1;
            routine._resumeAt = routine._routine.Current is WaitForSeconds wait ? Now + wait._seconds : 0;
            routine._until = (routine._routine.Current as WaitUntil)?._predicate;
        }

        internal static int AddMotion(Action<float> apply, float duration)
        {
            _motions.Add((++_lastMotion, Now, duration, apply));
            Guard(() => apply(0));
            return _lastMotion;
        }

        internal static void CancelMotion(int id) => _motions.RemoveAll(m => m.id == id);

        private static void Hover()
        {
            // UI hover comes only from the object the host named in PointAt, not from a raycast
            // through the UI as Unity's event system does.
            var ui = PointerTarget != null && PointerTarget.activeInHierarchy ? PointerTarget : null;
            if (ui != _hoveredUI)
            {
                var data = new PointerEventData(EventSystem.current);
                if (_hoveredUI != null)
                    foreach (var handler in _hoveredUI.GetComponents<IPointerExitHandler>()) Guard(() => handler.OnPointerExit(data));
                _hoveredUI = ui;
                if (ui != null)
                    foreach (var handler in ui.GetComponents<IPointerEnterHandler>()) Guard(() => handler.OnPointerEnter(data));
            }

            var camera = Camera.main;
            var under = camera == null ? null : Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
            if (under == _hoveredCollider) return;
            if (_hoveredCollider != null)
                foreach (var behaviour in _hoveredCollider.gameObject.GetComponents<MonoBehaviour>()) Send(behaviour, "OnMouseExit");
            _hoveredCollider = under;
            if (under != null)
                foreach (var behaviour in under.gameObject.GetComponents<MonoBehaviour>()) Send(behaviour, "OnMouseEnter");
        }

        internal static void Destroy(Object obj)
        {
            if (Object.Alive(obj) && !(obj is GameObject { _template: true })) _doomed.Add(obj);
        }

        private static void Flush()
        {
            while (_doomed.Count > 0)
            {
                var doomed = _doomed.ToArray();
                _doomed.Clear();
                foreach (var obj in doomed)
                    if (obj is GameObject go) DestroyNow(go);
                    else if (obj is Component component) DestroyNow(component, true);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            var children = go._transform._children.Select(child => child.gameObject).ToArray();
            foreach (var component in go._components.ToArray()) DestroyNow(component, false);
            go._destroyed = true;
            foreach (var child in children) DestroyNow(child);
            (go._transform._parent?._children ?? _roots).Remove(go._transform);
        }

        private static void DestroyNow(Component component, bool remove)
        {
            if (component._destroyed) return;
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour._on)
                {
                    behaviour._on = false;
                    Send(behaviour, "OnDisable");
                }
                if (behaviour._awake) Send(behaviour, "OnDestroy");
            }
            component._destroyed = true;
            if (remove) component.gameObject._components.Remove(component);
        }

        /// <summary>Copies a hierarchy: each component made anew, its serialized fields copied and
        /// references into the original pointed at the copy; then the copy wakes.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            var (building, assets) = (_building, _assets);
            (_building, _assets) = (true, false);
            GameObject copy;
            try { copy = Copy(original, map); }
            finally { (_building, _assets) = (building, assets); }
            copy.name = original.name + "(Clone)";

            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (Serialized(field)) field.SetValue(pair.Value, Remap(field.GetValue(from), map));

            if (parent != null)
            {
                var local = copy.transform.localPosition;
                copy.transform.SetParent(parent);
                copy.transform.localPosition = local;
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (_building) return copy;
            foreach (var go in Hierarchy(new[] { copy.transform })) go._dormant = false;
            Sync(copy);
            return copy;
        }

        private static GameObject Copy(GameObject from, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                layer = from.layer,
                _activeSelf = from._activeSelf,
            };
            go.transform.localPosition = from.transform.localPosition;
            go.transform.rotation = from.transform.rotation;
            go.transform.localScale = from.transform.localScale;
            map[from] = go;
            map[from.transform] = go.transform;
            foreach (var component in from._components)
            {
                if (component is Transform || component._destroyed) continue;
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.Attach(go);
                go._components.Add(made);
                map[component] = made;
            }
            foreach (var child in from.transform._children)
            {
                var made = Copy(child.gameObject, map).transform;
                _roots.Remove(made);
                made._parent = go.transform;
                go.transform._children.Add(made);
            }
            return go;
        }

        /// <summary>Public and [SerializeField] fields of the game's types; every field of the
        /// stand-in's own but [NonSerialized] ones.</summary>
        private static bool Serialized(FieldInfo field) =>
            !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(field.FieldType) &&
            (field.DeclaringType.Assembly == typeof(Engine).Assembly || field.IsPublic || field.IsDefined(typeof(SerializeField)));

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                // Only single references and arrays are pointed at the copy; a List of references
                // keeps pointing at the original, and a [Serializable] class instance is shared by
                // original and copy, while Unity's Instantiate redirects and copies both.
                case Object[] array:
                    var copy = (Object[])array.Clone();
                    for (var i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(array[i], map);
                    return copy;
                case UnityEventBase unityEvent:
                    // Event listeners are not carried over: the clone gets a new empty event,
                    // while Unity's Instantiate keeps the original's persistent listeners.
                    return Activator.CreateInstance(unityEvent.GetType());
                default:
                    return value;
            }
        }

        /// <summary>As Unity's serializer does, leaves no serialized string, array or
        /// [Serializable] class of the game's null.</summary>
        internal static void InitSerialized(object target)
        {
            for (var declaring = target.GetType(); declaring.Assembly != typeof(Engine).Assembly && declaring != typeof(object); declaring = declaring.BaseType)
            {
                foreach (var field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var type = field.FieldType;
                    if (!Serialized(field) || field.GetValue(target) != null) continue;
                    if (type == typeof(string)) field.SetValue(target, "");
                    else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
                    {
                        var made = Activator.CreateInstance(type, true);
                        InitSerialized(made);
                        field.SetValue(target, made);
                    }
                }
            }
        }
    }
}
