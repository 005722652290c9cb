// Stand-in for the game engine's player loop: frames, time, messages, coroutines, destruction,
// prefabs and instantiation, scene loading and the application. The example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    // Stand-in only: the loop that the engine runs; the example calls Frame.
    public static class Engine
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static Action pendingScene;
        internal static double now;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double at)> doomed = new List<(Object, double)>();
        static HashSet<(CapsuleCollider, CapsuleCollider)> contacts = new HashSet<(CapsuleCollider, CapsuleCollider)>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A prefab: an object that is not in the scene, to be instantiated.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Runs one frame; answers whether a scene was loaded at its end.
        public static bool Frame()
        {
            frame++;
            // Every frame lasts a fixed 0.02 seconds times timeScale, whatever the real time;
            // Unity measures the real time between frames.
            Time.deltaTime = Step * Time.timeScale;
            now += Time.deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => Running(b) && started.Add(b)))
            {
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => started.Contains(b) && Running(b)))
            {
                Send(behaviour, "Update");
            }
            Collide();
            foreach (var routine in routines.ToList())
            {
                routine.Resume();
            }
            routines.RemoveAll(r => r.over);
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                agent.Move(Time.deltaTime);
            }
            return EndFrame();
        }

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy;

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, flags);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        // Calls a message if the component has it; what it throws is written out and the loop goes on.
        internal static void Send(Component component, string message, params object[] args)
        {
            var method = Method(component.GetType(), message);
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // Every collider is a sphere; a behaviour beside a collider hears of each overlap.
        static void Collide()
        {
            // Unlike Unity, there is no OnCollisionExit, no Rigidbody is needed, and a Collision
            // carries only the other object.
            var colliders = Object.FindObjectsOfType<CapsuleCollider>();
            var touching = new HashSet<(CapsuleCollider, CapsuleCollider)>();
            foreach (var a in colliders)
            {
                var listeners = a.gameObject.components.OfType<MonoBehaviour>()
                    .Where(b => Method(b.GetType(), "OnCollisionEnter") != null || Method(b.GetType(), "OnCollisionStay") != null).ToList();
                if (listeners.Count == 0)
                {
                    continue;
                }
                foreach (var b in colliders)
                {
                    if (b.gameObject == a.gameObject || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    var message = contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    foreach (var listener in listeners)
                    {
                        Send(listener, message, new Collision(b.gameObject));
                    }
                }
            }
            contacts = touching;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            routine.Resume();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var routine in routines.Where(r => ReferenceEquals(r.owner, owner)))
            {
                routine.over = true;
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool over;
            int wakeFrame;
            double wakeTime;

            public void Resume()
            {
                // Only a destroyed owner stops a routine here; Unity also stops an object's
                // coroutines when the object is deactivated.
                over |= !owner;
                if (over || frame < wakeFrame || now < wakeTime - 1e-6)
                {
                    return;
                }
                try
                {
                    over = !body.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    over = true;
                }
                wakeFrame = frame + 1;
                wakeTime = body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
            }
        }

        internal static void Destroy(Object target, float t) => doomed.Add((target, now + t));

        // Destruction that is due, then the scene that was asked for.
        static bool EndFrame()
        {
            var due = doomed.Where(d => d.at <= now + 1e-6).ToList();
            doomed.RemoveAll(due.Contains);
            foreach (var (target, _) in due)
            {
                Kill(target);
            }
            var build = pendingScene;
            if (build == null)
            {
                return false;
            }
            pendingScene = null;
            foreach (var g in objects.ToList())
            {
                Kill(g);
            }
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            started.Clear();
            build();
            return true;
        }

        static void Kill(Object target)
        {
            if (target is GameObject g)
            {
                foreach (var child in g.transform.children.ToList())
                {
                    Kill(child.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                }
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        // Copies a whole hierarchy with its components' fields; references into it point at the copies.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every field is copied, private and unserialized ones included, where Unity's
                    // Instantiate copies only serialized fields.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                    }
                }
            }
            copy.inScene = true;
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in copy.GetComponentsInChildren<Component>().ToList())
            {
                if (component.gameObject.live && component.gameObject.activeInHierarchy)
                {
                    // Only Awake is sent to the copies; Unity also sends OnEnable.
                    Send(component, "Awake");
                }
            }
            return copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(made);
                copies[component] = made;
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out var copy))
            {
                return copy;
            }
            if (value is Object[] array && array.Any(e => !(e is null) && copies.ContainsKey(e)))
            {
                var mapped = (Object[])array.Clone();
                for (int i = 0; i < mapped.Length; i++)
                {
                    mapped[i] = (Object)Remap(mapped[i], copies);
                }
                return mapped;
            }
            return value;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
    }

    public static class Application
    {
        static string path;

        // A per-user save folder unless another is set (the example's argument, a test's folder).
        public static string persistentDataPath
        {
            get => path ?? (persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "zombie-wave-shooter"));
            // Unity's persistentDataPath has no setter.
            set
            {
                Directory.CreateDirectory(value);
                path = value;
            }
        }

        public static event Action quitting;

        /// <summary>
        /// Only raises the event; Unity's Quit also ends the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // Stand-in only: the example builds each scene in code.
        public static void Register(int index, Action build) => builders[index] = build;

        // The live objects go and the scene is built at the end of the frame.
        public static void LoadSceneAsync(int index) => Engine.pendingScene = builders[index];
    }
}
