// Stand-in for Unity's built-in components and assets: renderers, sprites, animator, audio,
// camera, colliders, rigidbodies and a small Physics2D. Nothing is drawn or heard; each keeps
// the state the scripts set. Physics2D moves bodies by gravity and force, pushes dynamic bodies
// out of solid colliders and raises the trigger and collision messages between placed colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; } = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    /// <summary>
    /// bounds is always a unit box at the origin and Create ignores rect and pivot; in Unity both
    /// come from the rect, pivot and pixels per unit.
    /// </summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => new Sprite { texture = tex };
    }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material m) { color = m.color; }
        readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        public void SetFloat(string n, float v) => mFloats[n] = v;
        public float GetFloat(string n) => mFloats.TryGetValue(n, out float v) ? v : 0f;
        /// <summary>
        /// Any property name sets the main color here; Unity sets the named property.
        /// </summary>
        public void SetColor(string n, Color c) => color = c;
        public void SetInt(string n, int v) => mFloats[n] = v;
    }
    /// <summary>
    /// Gives a shader for any name; Unity returns null for one it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; } = new Material();
        /// <summary>
        /// sharedMaterial and material are one object here; Unity's material getter makes a
        /// per-renderer copy.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }
    public class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[2];
        public int positionCount { get => mPositions.Length; set => Array.Resize(ref mPositions, value); }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int i, Vector3 p) { if (i >= mPositions.Length) positionCount = i + 1; mPositions[i] = p; }
        public Vector3 GetPosition(int i) => mPositions[i];
        public void SetPositions(Vector3[] ps) => mPositions = (Vector3[])ps.Clone();
        public void SetVertexCount(int count) => positionCount = count;
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
    }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    /// <summary>
    /// normalizedTime is always 1, so every state reads as finished, and shortNameHash uses
    /// string.GetHashCode, which does not match Animator.StringToHash.
    /// </summary>
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string n) => state == n;
        public int shortNameHash => state?.GetHashCode() ?? 0;
    }
    /// <summary>Keeps the parameters the scripts set; Play records the state asked for.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string currentState { get; private set; }
        public void SetBool(string n, bool v) => mParameters[n] = v;
        public bool GetBool(string n) => mParameters.TryGetValue(n, out object v) && (bool)v;
        public void SetFloat(string n, float v) => mParameters[n] = v;
        public float GetFloat(string n) => mParameters.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetInteger(string n, int v) => mParameters[n] = v;
        public int GetInteger(string n) => mParameters.TryGetValue(n, out object v) ? (int)v : 0;
        /// <summary>
        /// Triggers stay set until ResetTrigger or Rebind; no transition consumes them as in Unity.
        /// </summary>
        public void SetTrigger(string n) => mParameters[n] = true;
        public void ResetTrigger(string n) => mParameters.Remove(n);
        public bool IsTriggerSet(string n) => mParameters.TryGetValue(n, out object v) && v is bool b && b;
        public void Play(string state) => currentState = state;
        public void Play(string state, int layer) => currentState = state;
        public void Play(string state, int layer, float time) => currentState = state;
        public void CrossFade(string state, float t) => currentState = state;
        public void Rebind() => mParameters.Clear();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState, normalizedTime = 1f };
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public bool Play(string n) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public enum Type { UNKNOWN, ACC, AIFF, IT, MOD, MPEG, OGGVORBIS, S3M, WAV, XM, XMA, VAG, AUDIOQUEUE }
    }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    /// <summary>Plays nothing; keeps the clip, volume and whether it would be playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioClip lastPlayed { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause even for a clip that does not loop, unlike
        /// Unity, where it turns false at the clip's end.
        /// </summary>
        public void Play() { isPlaying = clip != null; lastPlayed = clip; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip c) => lastPlayed = c;
        public void PlayOneShot(AudioClip c, float scale) => lastPlayed = c;
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>An orthographic camera whose view is the screen, centred on its position.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera; Unity returns null then.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float depth { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Always maps orthographically and ignores rotation. With orthographicSize 5 and a
        /// 1080-pixel-high screen, Scale is 108, so a point one unit right of the camera lands 108
        /// pixels right of centre.
        /// </summary>
        float Scale => Screen.height / (2f * orthographicSize);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3((p.x - transform.position.x) * Scale + Screen.width / 2f, (p.y - transform.position.y) * Scale + Screen.height / 2f, p.z - transform.position.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) / Scale + transform.position.x, (p.y - Screen.height / 2f) / Scale + transform.position.y, p.z + transform.position.z);
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }

    public class PhysicsMaterial2D : Object { public float bounciness { get; set; } public float friction { get; set; } = 0.4f; }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        /// <summary>
        /// Rotation is ignored and every shape is an axis-aligned box (Overlap treats circles as
        /// squares); capsule, polygon and edge colliders are plain boxes of size, unlike Unity's
        /// exact shapes.
        /// </summary>
        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
        /// <summary>Half size of the shape's box, in world units.</summary>
        internal abstract Vector2 Extents { get; }
        public Bounds bounds => new Bounds(Center, Extents * 2f);
        public bool OverlapPoint(Vector2 p) => Physics2D.Inside(this, p, Vector2.zero);
        public bool IsTouching(Collider2D other) => Physics2D.Overlap(this, other);
        /// <summary>Fills results with the colliders whose boxes overlap this one's and pass the filter; returns how many.</summary>
        public int OverlapCollider(ContactFilter2D filter, Collider2D[] results) => Physics2D.Fill(Physics2D.Filtered(filter).Where(c => c != this && Physics2D.Overlap(this, c)), results);
    }
    /// <summary>Which colliders a query takes: by layer when a mask is set, and triggers only if useTriggers.</summary>
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);
    }
    public class CapsuleCollider2D : BoxCollider2D { }
    public class PolygonCollider2D : BoxCollider2D { }
    public class EdgeCollider2D : BoxCollider2D { }
    public class Collider : Component { public bool isTrigger { get; set; } public bool enabled { get; set; } = true; }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        internal Vector2 mForce;
        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += f / mass; else mForce += f; }
        public void MovePosition(Vector2 p) => position = p;
        public void Sleep() { }
        public void WakeUp() { }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] sIgnore = new bool[32, 32];

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { sIgnore[a, b] = ignore; sIgnore[b, a] = ignore; }
        public static bool GetIgnoreLayerCollision(int a, int b) => sIgnore[a, b];

        static List<Collider2D> Colliders(int mask) => Object.FindObjectsOfType<Collider2D>()
            .Where(c => (mask & (1 << c.gameObject.layer)) != 0).ToList();

        internal static bool Inside(Collider2D c, Vector2 p, Vector2 grow)
        {
            Vector2 d = p - c.Center;
            if (c is CircleCollider2D circle && grow == Vector2.zero) return d.sqrMagnitude <= circle.WorldRadius * circle.WorldRadius;
            Vector2 e = c.Extents + grow;
            return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center, e = a.Extents + b.Extents;
            return Mathf.Abs(d.x) < e.x && Mathf.Abs(d.y) < e.y;
        }

        /// <summary>Sweeps a box of half size grow (zero for a ray) along the ray against each collider's box.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 grow, Vector2 direction, float distance, int mask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (float.IsInfinity(distance)) distance = 1e6f;
            foreach (Collider2D c in Colliders(mask))
            {
                // Slab test per axis: a ray from (0,0) along (1,0) against a box at (5,0) with
                // extents (1,1) gives t1 = 4, t2 = 6, and y passes as 0 lies within -1..1, so the
                // hit is at distance 4 with normal (-1,0).
                Vector2 min = c.Center - c.Extents - grow, max = c.Center + c.Extents + grow;
                float tmin = 0f, tmax = distance;
                Vector2 normal = Vector2.zero;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = origin[axis], v = dir[axis];
                    if (Mathf.Abs(v) < 1e-8f) { if (o < min[axis] || o > max[axis]) miss = true; continue; }
                    float t1 = (min[axis] - o) / v, t2 = (max[axis] - o) / v;
                    float sign = -1f;
                    if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1f; }
                    if (t1 > tmin) { tmin = t1; normal = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign); }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = tmin, fraction = tmin / distance, point = origin + dir * tmin, normal = normal });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir) => Raycast(origin, dir, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir, float distance) => Raycast(origin, dir, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir, float distance, int mask) => Cast(origin, Vector2.zero, dir, distance, mask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 dir, float distance, int mask) => Cast(origin, Vector2.zero, dir, distance, mask).ToArray();
        public static RaycastHit2D Linecast(Vector2 a, Vector2 b) => Linecast(a, b, DefaultRaycastLayers);
        public static RaycastHit2D Linecast(Vector2 a, Vector2 b, int mask) => Raycast(a, b - a, (b - a).magnitude, mask);
        /// <summary>
        /// angle is ignored, and CircleCast sweeps a square of half size radius.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 dir, float distance, int mask) => Cast(origin, size * 0.5f, dir, distance, mask).FirstOrDefault();
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 dir, float distance) => BoxCast(origin, size, angle, dir, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 dir, float distance, int mask) => Cast(origin, size * 0.5f, dir, distance, mask).ToArray();
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 dir, float distance) => BoxCastAll(origin, size, angle, dir, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 dir) => BoxCastAll(origin, size, angle, dir, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 dir, float distance, int mask) => Cast(origin, new Vector2(radius, radius), dir, distance, mask).FirstOrDefault();
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 dir, float distance) => CircleCast(origin, radius, dir, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 dir, float distance, int mask) => Cast(origin, new Vector2(radius, radius), dir, distance, mask).ToArray();
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 dir, float distance) => CircleCastAll(origin, radius, dir, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 dir) => CircleCastAll(origin, radius, dir, Mathf.Infinity, DefaultRaycastLayers);
        public static int Raycast(Vector2 origin, Vector2 dir, ContactFilter2D filter, RaycastHit2D[] results, float distance)
        {
            List<RaycastHit2D> hits = Cast(origin, Vector2.zero, dir, distance, filter.useLayerMask ? filter.layerMask : AllLayers);
            return Fill(hits.Where(h => filter.useTriggers || !h.collider.isTrigger), results);
        }
        internal static IEnumerable<Collider2D> Filtered(ContactFilter2D filter) =>
            Colliders(filter.useLayerMask ? filter.layerMask : AllLayers).Where(c => filter.useTriggers || !c.isTrigger);
        internal static int Fill<T>(IEnumerable<T> found, T[] results)
        {
            int n = 0;
            foreach (T t in found) { if (n == results.Length) break; results[n++] = t; }
            return n;
        }
        public static Collider2D OverlapCircle(Vector2 p, float r, int mask = DefaultRaycastLayers) => OverlapCircleAll(p, r, mask).FirstOrDefault();
        /// <summary>
        /// A box grown by r, so corners count: a box of extents (0.5,0.5) at the origin is found
        /// from (1.4,1.4) with r = 1 although its corner is about 1.27 away.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 p, float r, int mask = DefaultRaycastLayers) => Colliders(mask).Where(c => Inside(c, p, new Vector2(r, r))).ToArray();
        public static Collider2D OverlapPoint(Vector2 p, int mask = DefaultRaycastLayers) => Colliders(mask).FirstOrDefault(c => Inside(c, p, Vector2.zero));

        /// <summary>One physics step, run by the frame loop.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            List<Collider2D> all = Object.FindObjectsOfType<Collider2D>().ToList();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                // drag, constraints, angularVelocity, bounciness and friction are ignored, unlike
                // Unity.
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += (gravity * rb.gravityScale + rb.mForce / rb.mass) * dt;
                rb.mForce = Vector2.zero;
                rb.position += rb.velocity * dt;
                // Solids are separated whatever IgnoreLayerCollision says; here it only gates the
                // messages below.
                foreach (Collider2D mine in rb.GetComponentsInChildren<Collider2D>())
                    foreach (Collider2D other in all)
                        if (!mine.isTrigger && !other.isTrigger && other.attachedRigidbody != rb && rb.bodyType == RigidbodyType2D.Dynamic && Overlap(mine, other))
                            PushOut(rb, mine, other);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (sIgnore[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now) Raise(pair, sContacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in sContacts.Where(p => !now.Contains(p)).ToList()) Raise(pair, "Exit");
            sContacts.Clear();
            sContacts.UnionWith(now);
        }

        static void PushOut(Rigidbody2D rb, Collider2D mine, Collider2D other)
        {
            // Pushes along the axis of least penetration: mine at (0,0.9) with extents (0.5,0.5)
            // over other at (0,0) with extents (5,0.5) gives px 5.5, py 0.1, so the body rises 0.1
            // and downward velocity is zeroed.
            Vector2 d = mine.Center - other.Center, e = mine.Extents + other.Extents;
            float px = e.x - Mathf.Abs(d.x), py = e.y - Mathf.Abs(d.y);
            Vector2 v = rb.velocity;
            if (py <= px) { rb.position += new Vector2(0, py * Mathf.Sign(d.y)); if (v.y * d.y < 0) v.y = 0; }
            else { rb.position += new Vector2(px * Mathf.Sign(d.x), 0); if (v.x * d.x < 0) v.x = 0; }
            rb.velocity = v;
        }

        static void Raise((Collider2D a, Collider2D b) pair, string phase)
        {
            Collider2D a = pair.a, b = pair.b;
            if (a.mDestroyed || b.mDestroyed) return;
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger)
            {
                Send(a.gameObject, "OnTrigger" + phase + "2D", b);
                Send(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                // Collision2D carries no contact points and relativeVelocity stays zero, unlike
                // Unity.
                Send(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b, otherCollider = a });
                Send(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a, otherCollider = b });
            }
        }

        /// <summary>
        /// Only active, enabled behaviours get the message; Unity sends collision and trigger
        /// messages to disabled MonoBehaviours too.
        /// </summary>
        static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
                if (m.isActiveAndEnabled) Engine.Call(m, message, arg);
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Never fails and loads assets from Resources by name; Unity returns null for a missing
        /// file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = System.IO.Path.GetFileName(path) };
        public T LoadAsset<T>(string n) where T : Object => Resources.Load<T>(n);
        public Object LoadAsset(string n) => Resources.Load(n);
        public Object LoadAsset(string n, Type t) => Resources.Load(n, t);
        public void Unload(bool all) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; } = new AudioMixer(); }
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> mValues = new Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a parameter that is not
        /// exposed.
        /// </summary>
        public bool SetFloat(string n, float v) { mValues[n] = v; return true; }
        public bool GetFloat(string n, out float v) => mValues.TryGetValue(n, out v);
    }
}
