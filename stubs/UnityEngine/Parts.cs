// Stand-in for Unity's plain components (sound, animation, colliders, rendering, GUI textures):
// they hold their values and log what a player would hear or see; nothing is drawn or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        // Set by a scene whose source plays on load: it starts when it wakes and when switched back on.
        public bool playOnAwake;
        /// <summary>
        /// In this stub it stays true from Play until Stop, unlike Unity, where it turns false once
        /// a non-looping clip has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Log($"music {clip?.name ?? "none"} plays on {gameObject.name}"); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Engine.Log($"sound {c?.name ?? "none"}");
    }

    public enum QueueMode { CompleteOthers, PlayNow }
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public class AnimationState
    {
        public string name;
        public int layer;
        public float speed = 1;
        public float length = 1;
        public WrapMode wrapMode;
        internal float endsAt = -1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;

        public AnimationState this[string clip]
        {
            get
            {
                if (!states.TryGetValue(clip, out AnimationState s)) states[clip] = s = new AnimationState { name = clip };
                return s;
            }
        }

        // The host names a clip and its length (1 s unless said otherwise).
        public void AddClip(string clip, float length) => this[clip].length = length;

        float Duration(AnimationState s) => s.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop ? float.MaxValue : s.length / (s.speed == 0 ? 1 : s.speed);

        /// <summary>
        /// In this stub any clip name is accepted, since the indexer makes a state for it, and true
        /// is always returned, unlike Unity, which returns false for a clip the component does not
        /// have.
        /// </summary>
        public bool Play(string clip)
        {
            foreach (AnimationState other in states.Values) if (other.layer == this[clip].layer) other.endsAt = -1;
            this[clip].endsAt = Time.time + Duration(this[clip]);
            return true;
        }
        public void CrossFade(string clip) => Play(clip);
        public AnimationState PlayQueued(string clip) => PlayQueued(clip, QueueMode.CompleteOthers);
        public AnimationState PlayQueued(string clip, QueueMode mode)
        {
            float start = mode == QueueMode.PlayNow ? Time.time : states.Values.Select(s => s.endsAt).Where(e => e > Time.time).DefaultIfEmpty(Time.time).Max();
            AnimationState st = this[clip];
            st.endsAt = start == float.MaxValue ? float.MaxValue : start + Duration(st);
            return st;
        }
        public void Stop() { foreach (AnimationState s in states.Values) s.endsAt = -1; }
        public void Stop(string clip) => this[clip].endsAt = -1;
        public bool IsPlaying(string clip) => states.TryGetValue(clip, out AnimationState s) && s.endsAt > Time.time;
        public bool isPlaying => states.Values.Any(s => s.endsAt > Time.time);
        internal override void AfterClone() => states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Value.name, layer = p.Value.layer, speed = p.Value.speed, length = p.Value.length, wrapMode = p.Value.wrapMode });
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2; }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { public float radius = 0.5f; }


    public class CharacterController : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
        public Transform transform => gameObject.transform;
    }

    public class NavMeshAgent : Behaviour { }

    public class Texture : Object
    {
        public int width = 64, height = 64;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// In this stub any name gives a new shader, unlike Unity, which returns null when no
        /// shader by that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
        internal override void AfterClone() { if (mat != null) mat = new Material(mat); }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; }

        // Each vertex gets the normalised sum of the face normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                sums[a] += n; sums[b] += n; sums[c] += n;
            }
            normals = sums.Select(v => v.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
    }

    public class Camera : Behaviour
    {
    }


    public class ParticleSystem : Component { }

    public class Font : Object { }

    public enum AndroidActivityIndicatorStyle { Small }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() => Engine.Log("activity indicator shown");
    }

    // The movie clip component of the cutscene planes: only enabled or not.
    public class VideoPlayer : Behaviour { }
}
