// Stand-in for the Unity engine's object model (Unity is not on these machines): objects with
// Unity's null, GameObject, Component, Behaviour, MonoBehaviour with coroutines, Transform,
// RectTransform, and the small engine services the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string _name;
        [NonSerialized] internal bool _destroyed;
        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object compares equal to null, as in Unity.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null, null);
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, null, (position, rotation));
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        // One scene is ever loaded here, so there is nothing to survive.
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindFirstObjectByType<T>() where T : Object =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly bool _asset;
        private bool _active = true;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _asset = Engine.BuildingAsset;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!_asset) Engine.Objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }
        public Transform transform => (Transform)_components[0];
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _active = value;
            Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Awake(this);
            return component;
        }
        Component Attach(Component component)
        {
            component._go = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        /// <summary>
        /// Parents are walked whether or not their GameObject is active, unlike Unity, whose
        /// GetComponentInParent by default skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.TryGetComponent(out T found)) return found;
            return default;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in _components.ToArray()) Engine.Call(c, methodName);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;
        [NonSerialized] internal bool _awoken, _started;
        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _go.TryGetComponent(out component);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => _go.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only stores the flag, while Unity also calls OnEnable or OnDisable
        /// on the component.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then one step a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (routine.MoveNext()) Engine.Coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Vector3 position
        {
            // Only parent position and rotation are applied and localScale is never used, so a
            // scaled parent does not stretch its children as it does in Unity.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Awake(gameObject);
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        // The canvas has scale 1 and its origin at the screen's lower left; each rect is centred on
        // its anchored position within its parent rect.
        internal Vector2 ScreenCenter => ((parent as RectTransform)?.ScreenCenter ?? Vector2.zero) + anchoredPosition;
        internal bool Contains(Vector2 p) =>
            Math.Abs(p.x - ScreenCenter.x) <= sizeDelta.x / 2 && Math.Abs(p.y - ScreenCenter.y) <= sizeDelta.y / 2;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The cam argument is ignored and the result is always true, while Unity returns false
            // when the point's ray misses the rect's plane; here the local point is measured from
            // the rect's centre.
            localPoint = screenPoint - rect.ScreenCenter;
            return true;
        }
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is a constant 0.02 s a frame, unlike Unity, where it varies with each frame's
        /// real length.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        static void Write(string kind, object message)
        {
            string line = kind + message;
            Console.WriteLine(line);
            Engine.Logged?.Invoke(line);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>A prefab the player registered, else the TextAsset Resources/path.json beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.Prefabs.TryGetValue(path, out GameObject prefab)) return prefab as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T : null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields reads public fields and public properties, while
        /// Unity's JsonUtility reads public and [SerializeField] private fields but no properties.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            T result = JsonSerializer.Deserialize<T>(json, Options);
            AfterDeserialize(result);
            return result;
        }

        static void AfterDeserialize(object o)
        {
            if (o == null || o is string || o.GetType().IsValueType) return;
            if (o is IEnumerable items)
            {
                foreach (object item in items) AfterDeserialize(item);
                return;
            }
            foreach (var field in o.GetType().GetFields()) AfterDeserialize(field.GetValue(o));
            (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
