// Stand-in for the Unity engine's player loop (Unity is not on these machines), and the small
// host-facing part that the stand-in player and the tests use: register a prefab, load a scene,
// step frames, set the pointer, quit, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> Doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool BuildingAsset;
        static bool s_quiet;

        /// <summary>Every line that Debug writes.</summary>
        public static Action<string> Logged;
        public static int Frame { get; private set; }
        public static Vector2 PointerPosition { get; private set; }
        public static bool PointerPressed { get; private set; }

        public static void SetPointer(Vector2 position, bool pressed)
        {
            PointerPosition = position;
            PointerPressed = pressed;
        }

        /// <summary>Builds a prefab asset outside the scene: it gets no messages until it is instantiated.</summary>
        public static GameObject RegisterPrefab(string path, Action<GameObject> build)
        {
            BuildingAsset = s_quiet = true;
            var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            build(prefab);
            BuildingAsset = s_quiet = false;
            return Prefabs[path] = prefab;
        }

        /// <summary>Builds the scene's objects as a scene file holds them, then wakes them.</summary>
        public static void LoadScene(Action build)
        {
            s_quiet = true;
            build();
            s_quiet = false;
            foreach (GameObject go in Live()) Awake(go);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame++;
                Time.time += Time.deltaTime;
                Each("Start", c => !c._started && (c._started = true));
                Each("FixedUpdate");
                Each("PhysicsStep");
                Each("Update");
                Each("NavigationStep");
                Each("AnimationStep");
                foreach (Coroutine co in Coroutines.ToArray())
                    if (!co._owner || !co._owner.gameObject.activeInHierarchy || !co._routine.MoveNext()) Coroutines.Remove(co);
                Each("LateUpdate");
                foreach (var doomed in Doomed.ToArray())
                    if (doomed.at <= Time.time)
                    {
                        Doomed.Remove(doomed);
                        DestroyNow(doomed.obj);
                    }
            }
        }

        /// <summary>OnApplicationQuit to every active script, then every object is destroyed.</summary>
        public static void Quit()
        {
            Each("OnApplicationQuit");
            DestroyAll();
        }

        /// <summary>An empty scene and no assets, for the next run.</summary>
        public static void Reset()
        {
            DestroyAll();
            Prefabs.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            Frame = 0;
            Time.time = 0;
            SetPointer(Vector2.zero, false);
        }

        static void DestroyAll()
        {
            while (Objects.Count > 0) DestroyNow(Objects[0]);
        }

        /// <summary>The scene's objects, in the order they were made.</summary>
        public static GameObject[] Live() => Objects.ToArray();

        static void Each(string message, Func<Component, bool> when = null)
        {
            foreach (GameObject go in Live())
                foreach (Component c in go._components.ToArray())
                    if (c._awoken && !c._destroyed && go.activeInHierarchy && (c is not Behaviour b || b.enabled)
                        && (when == null ? c._started : when(c)))
                        Call(c, message);
        }

        /// <summary>Calls the parameterless method of that name, private or public, as Unity finds messages.</summary>
        internal static void Call(Component c, string message)
        {
            Type type = c.GetType();
            if (!Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                Messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Awake for each component of an object that has become active in the scene.</summary>
        internal static void Awake(GameObject go)
        {
            if (s_quiet || go._asset || !go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
                if (!c._awoken && !c._destroyed && go.activeInHierarchy)
                {
                    c._awoken = true;
                    Call(c, "Awake");
                }
            foreach (Transform child in go.transform) Awake(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) Doomed.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToArray()) Dispose(c);
                go.transform.parent?._children.Remove(go.transform);
                Objects.Remove(go);
                go._destroyed = true;
                return;
            }
            var component = (Component)obj;
            Dispose(component);
            component._go._components.Remove(component);
        }

        static void Dispose(Component c)
        {
            if (c._awoken) Call(c, "OnDestroy");
            c._destroyed = true;
        }

        /// <summary>
        /// Copies an object with its children and components: public and [SerializeField] fields of
        /// the game's scripts and all fields of the engine's own components, with references inside
        /// the original pointed at the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, (Vector3 position, Quaternion rotation)? pose)
        {
            var map = new Dictionary<Object, Object>();
            bool quiet = s_quiet;
            s_quiet = true;
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (pose != null)
            {
                copy.transform.position = pose.Value.position;
                copy.transform.rotation = pose.Value.rotation;
            }
            s_quiet = quiet;
            Awake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = original.tag,
                layer = original.layer
            };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original._components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform) CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }
}
