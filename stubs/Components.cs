// Stand-in for the game engine's built-in components and assets: rendering, animation, audio,
// particles, physics and navigation, with only the members that the game's scripts, the example
// and the tests call. Art and sound are blank placeholders with a name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source) : this(source.name)
        {
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                own = false;
            }
        }

        // The renderer's own copy of the shared material, made on first read.
        public Material material
        {
            get
            {
                if (!own)
                {
                    shared = new Material(shared);
                    own = true;
                }
                return shared;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed = 1f;

        // Stand-in only: the state that Play last started.
        public string state { get; private set; } = "";

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        // Stand-in only: the clip that Play last played.
        public AudioClip played { get; private set; }

        public void Play() => played = clip;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        readonly float lifetime = 1f;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>
            /// Always 1 here because the lifetime is fixed; in Unity this gives the start lifetime
            /// set on the particle system.
            /// </summary>
            public float startLifetimeMultiplier => system.lifetime;
        }
    }

    public class Rigidbody : Component
    {
        // Kept, not simulated.
        public Vector3 force { get; private set; }

        public void AddForce(Vector3 added) => force += added;
    }

    public class Collider : Component
    {
    }

    // A sphere of this radius around its object.
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public static class Physics
    {
        // The nearest collider that the ray enters within the distance; one holding its start is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The layer mask and trigger setting are ignored here, where Unity's Raycast filters
            // by them.
            hitInfo = default;
            foreach (var sphere in Object.FindObjectsOfType<CapsuleCollider>())
            {
                var toCentre = sphere.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float inside = sphere.radius * sphere.radius - (toCentre.sqrMagnitude - along * along);
                float entry = along - (float)System.Math.Sqrt(System.Math.Max(inside, 0));
                if (toCentre.magnitude > sphere.radius && inside > 0 && entry >= 0 && entry <= maxDistance
                    && (hitInfo.collider is null || entry < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { distance = entry, collider = sphere };
                }
            }
            return !(hitInfo.collider is null);
        }
    }
}

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance,
        HighQualityObstacleAvoidance
    }

    // Walks its object straight to the destination on the ground plane.
    public class NavMeshAgent : Behaviour
    {
        bool hasDestination;
        Vector3 destination;

        public float speed = 3.5f;
        public float baseOffset;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        internal void Move(float deltaTime)
        {
            if (!enabled || !hasDestination)
            {
                return;
            }
            var way = destination - transform.position;
            way.y = 0;
            float step = speed * deltaTime;
            transform.position += way.magnitude <= step ? way : way.normalized * step;
        }
    }
}
