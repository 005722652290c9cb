// Stand-in for the game engine's object model: objects, game objects, components, behaviours and
// transforms, with only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object reads as null, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a ? ReferenceEquals(a, b) : !(bool)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives only the name, where Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Engine.Clone(original, position, rotation, parent);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
            => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();

        // Live objects of the loaded scene, in the order they were made; prefabs are not in it.
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var found = Engine.objects.Where(g => g.live && (includeInactive || g.activeInHierarchy));
            return type == typeof(GameObject) ? found.ToArray()
                : found.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal bool live => !destroyed && transform.root.gameObject.inScene;

        /// <summary>
        /// Switching off only stops the coroutines of this object and its children; unlike Unity,
        /// neither OnDisable nor OnEnable is sent either way.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value)
            {
                foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>())
                {
                    Engine.StopCoroutines(behaviour);
                }
            }
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            // Only Awake is sent here, while Unity also sends OnEnable to an enabled behaviour
            // added to an active object.
            if (live && activeInHierarchy)
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => transform.GetComponentInChildren<T>();

        internal IEnumerable<T> GetComponentsInChildren<T>() where T : Component
            => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag)
            => FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }

        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();

        // Self first, then up the parents; active objects only.
        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Self first, then the children depth first; active objects only.
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!owner.activeInHierarchy)
            {
                return null;
            }
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so turning it off or on sends no OnDisable or OnEnable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Writes to the console, where Unity's print logs through Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StartCoroutine(string methodName, object value)
            => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, new[] { value }));

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public Transform root => parentTransform is null ? this : parentTransform.root;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            // Parent scale is left out: the local position is only rotated and offset, while
            // Unity's world position is also scaled by the parents' scale.
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var oldPosition = position;
            var oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
