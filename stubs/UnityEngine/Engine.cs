// Stand-in for the Unity engine's player loop, scene files and serializer: the host (example/,
// tests) registers a builder per scene, feeds keys, and runs frames. Not the engine itself: only
// what the scripts rely on (lifecycle order, scene loading steps, 2D trigger contacts, logged
// exceptions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class SceneState
        {
            public string name;
            public readonly List<GameObject> objects = new List<GameObject>();
        }

        internal class Load
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneState> loaded = new List<SceneState>();
        internal static readonly List<Load> loads = new List<Load>();
        internal static SceneState activeScene, buildingScene, dontDestroyScene = new SceneState { name = "DontDestroyOnLoad" };
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static List<Behaviour> pendingAwake;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers what creates a scene's objects (the stand-in for its scene file).</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Drops every scene, object, listener of the engine and key, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in AllObjects().ToList()) DestroyNow(go);
            loaded.Clear(); loads.Clear(); pendingDestroy.Clear(); contacts.Clear();
            dontDestroyScene = new SceneState { name = "DontDestroyOnLoad" };
            activeScene = new SceneState { name = "Untitled" };
            loaded.Add(activeScene);
            SceneManager.ClearListeners();
            Input.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            QuitRequested = false;
        }

        static Engine() => Reset();

        /// <summary>Loads a scene at once, replacing the others: the build's first scene.</summary>
        public static void LoadFirstScene(string name)
        {
            foreach (var s in loaded.ToList()) UnloadNow(s);
            Activate(name, LoadSceneMode.Single);
        }

        /// <summary>
        /// Creates objects as a scene file does: every field is set before any Awake, and Awake and
        /// OnEnable run for each active object once the build ends.
        /// </summary>
        public static void Build(Action build)
        {
            var outer = pendingAwake;
            pendingAwake = new List<Behaviour>();
            var created = pendingAwake;
            try { build(); }
            finally { pendingAwake = outer; }
            foreach (var b in created) if (!b.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy) Awaken(b);
        }

        /// <summary>Marks an object as an asset (a prefab): in no scene, never updated, cloned by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.SetScene(null);
            foreach (var t in go.transform.SelfAndDescendants()) t.gameObject.isAsset = true;
            return go;
        }

        /// <summary>Sets a serialized field (private ones too), as Unity's serializer does. A
        /// dictionary of field names builds an instance of a serialized class; a list fills an array
        /// or a List.</summary>
        public static void Set(object target, string field, object value)
        {
            var info = FindField(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, Convert(value, info.FieldType));
        }

        public static T Get<T>(object target, string field) => (T)FindField(target.GetType(), field).GetValue(target);

        /// <summary>Builds an instance of a serialized class from field values.</summary>
        public static object New(Type type, IDictionary<string, object> fields)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var obj = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var kv in fields) Set(obj, kv.Key, kv.Value);
            return obj;
        }

        static FieldInfo FindField(Type type, string field)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null) return info;
            }
            return null;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is IDictionary<string, object> fields) return New(type, fields);
            if (value is IEnumerable items && !(value is string))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = items.Cast<object>().Select(i => Convert(i, elementType)).ToList();
                var array = Array.CreateInstance(elementType, list.Count);
                for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
        }

        /// <summary>One frame: keys, time, scene loads, Start, Update, 2D physics, LateUpdate, destroys.</summary>
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            StepLoads();
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started).ToList()) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            // Bodies move and trigger messages are sent once per frame, using that frame's
            // deltaTime, after every Update and before LateUpdate; Unity steps 2D physics at fixed
            // time steps and sends trigger messages before Update.
            Physics2DStep(deltaTime);
            foreach (var b in Behaviours().Where(b => b.started).ToList()) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "LateUpdate");
            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> AllObjects() => loaded.Append(dontDestroyScene).SelectMany(s => s.objects).ToList();
        internal static IEnumerable<GameObject> Live() => AllObjects().Where(g => !g.destroyed && g.activeInHierarchy);
        static IEnumerable<Behaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<Behaviour>();

        internal static void Awaken(Component component)
        {
            if (!(component is Behaviour b) || b.awoken) return;
            if (pendingAwake != null) { pendingAwake.Add(b); return; }
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (active && !b.awoken) Awaken(b);
                    else if (b.awoken && b.enabled) Send(b, active ? "OnEnable" : "OnDisable");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message method by name; an exception in it is logged and the frame goes on.</summary>
        internal static void Send(object target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = CloneTree(original, map);
            copy.SetScene(parent != null ? parent.gameObject.scene : activeScene);
            if (parent != null) { copy.transform.parent = parent; copy.transform.localPosition = original.transform.localPosition; copy.transform.localRotation = original.transform.localRotation; }
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var t = component.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(component) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(component, mapped);
            }
            foreach (var t in copy.transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.components.ToList()) Awaken(c);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name + (map.Count == 0 ? "(Clone)" : "")) { tag = original.tag, selfActive = original.activeSelf };
            copy.SetScene(null);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and the clone shares its array and List instances with the original; Unity's
                // Instantiate copies only serialized fields and gives the clone its own arrays and
                // lists.
                var clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                if (clone is Behaviour b) { b.awoken = false; b.started = false; }
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentKeepLocal(copy.transform);
            }
            return copy;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.scene?.objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Scenes ------------------------------------------------------------------------------

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return null; }
            var load = new Load { name = name, mode = mode, operation = new AsyncOperation() };
            loads.Add(load);
            return load.operation;
        }

        /// <summary>Progress goes to 0.9 over two frames, waits for allowSceneActivation, then the
        /// scene activates and the operation is done.</summary>
        static void StepLoads()
        {
            foreach (var load in loads.ToList())
            {
                var op = load.operation;
                // Progress rises by a fixed 0.45 each frame, whatever the scene holds: 0.45 on the
                // first frame after the request, 0.9 on the second, and activation on the third at
                // the earliest; in Unity the timing depends on the loading work.
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.45f); continue; }
                if (!op.allowSceneActivation) continue;
                loads.Remove(load);
                Activate(load.name, load.mode);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Activate(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToList()) UnloadNow(s);
            var scene = new SceneState { name = name };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;
            var outer = buildingScene;
            buildingScene = scene;
            try { Build(builders[name]); }
            finally { buildingScene = outer; }
        }

        internal static void UnloadNow(SceneState scene)
        {
            if (!loaded.Remove(scene)) return;
            foreach (var go in scene.objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            if (activeScene == scene) activeScene = loaded.FirstOrDefault();
            SceneManager.RaiseUnloaded(new Scene(scene));
        }

        // 2D physics --------------------------------------------------------------------------

        /// <summary>Bodies move by velocity; two colliders (one with a body) that start or stop
        /// overlapping send OnTriggerEnter2D / OnTriggerExit2D to every script on both objects.</summary>
        static void Physics2DStep(float dt)
        {
            foreach (var body in Live().Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
                body.transform.position += (Vector3)(body.velocity * dt);
            var colliders = Live().SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList()) Contact(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToList()) Contact(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, b);
            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, a);
        }
    }
}
