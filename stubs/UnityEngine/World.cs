// Stand-in for Unity's physics, camera, animation, audio and Android bridge (not Unity's code).
// Physics is plain: sphere and axis-aligned box colliders, rigidbodies moved by velocity, trigger
// messages for overlapping pairs, raycasts and sphere overlaps against the same shapes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest ancestor, as in Unity.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World centre and half extents (a sphere's half extents are its radius on each axis).
        internal abstract Vector3 WorldCenter { get; }
        internal abstract Vector3 HalfExtents { get; }
        internal abstract bool IsSphere { get; }

        internal Vector3 WorldScale { get { Vector3 s = transform.LossyScale; return new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)); } }

        internal Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * Vector3.Scale(local, WorldScale);

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 WorldCenter => ToWorld(center);
        internal override Vector3 HalfExtents { get { Vector3 s = WorldScale; float r = radius * MathF.Max(s.x, MathF.Max(s.y, s.z)); return new Vector3(r, r, r); } }
        internal override bool IsSphere => true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 WorldCenter => ToWorld(center);
        /// <summary>
        /// Rotation is not applied to the extents: every box is treated as axis-aligned, while
        /// Unity's BoxCollider turns with its transform.
        /// </summary>
        internal override Vector3 HalfExtents => Vector3.Scale(size, WorldScale) * 0.5f;
        internal override bool IsSphere => false;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                // Velocity changes at once, inside this call; Unity gathers forces and applies
                // them in the next physics step, so velocity read right after this call differs.
                case ForceMode.Force: velocity += force * (dt / mass); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        internal void Move(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, Physics.Gravity * dt, 0);
            velocity *= 1f / (1f + drag * dt);
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        internal const float Gravity = -9.81f;

        // Pairs that overlapped in the last step, so the next step tells Enter from Stay.
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(new PairComparer());

        static Physics() { Engine.ResetHook += () => contacts.Clear(); }

        static List<Collider> LiveColliders() => Engine.ActiveComponents<Collider>().Where(c => c.Live).ToList();

        /// <summary>One fixed step: rigidbodies, then NavMeshAgents, then overlaps and trigger messages.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.ActiveComponents<Rigidbody>())
                if (rb != null) rb.Move(dt);
            foreach (AI.NavMeshAgent agent in Engine.ActiveComponents<AI.NavMeshAgent>())
                if (agent != null && agent.enabled) agent.Move(dt);

            List<Collider> cols = LiveColliders();
            Rigidbody[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var events = new List<(Collider a, Collider b, bool enter)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra is null && rb is null) continue;
                    if (ReferenceEquals(ra, rb) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (!Overlap(a, b)) continue;
                    Rest(a, ra, b, rb);
                    Rest(b, rb, a, ra);
                    now.Add((a, b));
                    events.Add((a, b, !contacts.Contains((a, b))));
                }
            contacts = now;
            foreach (var (a, b, enter) in events)
            {
                // Every overlapping pair gets OnTriggerEnter or OnTriggerStay, even when neither
                // collider is a trigger, and nothing is sent when a pair separates; Unity sends
                // OnCollision messages between two solid colliders and OnTriggerExit on
                // separation.
                string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
                Send(a, b, message);
                Send(b, a, message);
            }
        }

        // A solid body on a solid static collider rests on its top instead of falling through.
        static void Rest(Collider body, Rigidbody rb, Collider ground, Rigidbody groundRb)
        {
            if (rb is null || rb.isKinematic || groundRb != null || body.isTrigger || ground.isTrigger) return;
            // Only the vertical overlap with the ground's top is undone; sideways contact is not
            // resolved, unlike Unity's solver. Example: a ground top at y 0 and a body bottom at y
            // -0.2 give a lift of 0.2.
            float lift = ground.WorldCenter.y + ground.HalfExtents.y - (body.WorldCenter.y - body.HalfExtents.y);
            if (lift <= 0) return;
            rb.transform.position += new Vector3(0, lift, 0);
            if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
        }

        // The message goes to the collider's object, and to its rigidbody's object when that differs.
        static void Send(Collider to, Collider other, string message)
        {
            if (to == null || other == null || !to.gameObject.activeInHierarchy) return;
            to.gameObject.SendEngineMessage(message, other);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) rb.gameObject.SendEngineMessage(message, other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter, ha = a.HalfExtents, hb = b.HalfExtents;
            if (a.IsSphere && b.IsSphere) return Vector3.Distance(ca, cb) <= ha.x + hb.x;
            if (a.IsSphere) return SphereBox(ca, ha.x, cb, hb);
            if (b.IsSphere) return SphereBox(cb, hb.x, ca, ha);
            return MathF.Abs(ca.x - cb.x) <= ha.x + hb.x && MathF.Abs(ca.y - cb.y) <= ha.y + hb.y && MathF.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 boxCenter, Vector3 half)
        {
            Vector3 closest = Vector3.Max(boxCenter - half, Vector3.Min(boxCenter + half, c));
            return (closest - c).sqrMagnitude <= r * r;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            LiveColliders().Where(c => c.IsSphere ? Vector3.Distance(c.WorldCenter, position) <= radius + c.HalfExtents.x
                                                  : SphereBox(position, radius, c.WorldCenter, c.HalfExtents)).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in LiveColliders())
            {
                // As in Unity, a collider that holds the ray's origin is not hit.
                if (!Intersect(c, ray, out float d, out Vector3 normal) || d > best) continue;
                best = d;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = normal, distance = d, collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Intersect(Collider c, Ray ray, out float dist, out Vector3 normal)
        {
            Vector3 center = c.WorldCenter, half = c.HalfExtents, o = ray.origin, dir = ray.direction;
            dist = 0; normal = Vector3.zero;
            if (c.IsSphere)
            {
                Vector3 m = o - center;
                float b = Vector3.Dot(m, dir), q = m.sqrMagnitude - half.x * half.x;
                if (q <= 0 || b > 0) return false;
                float disc = b * b - q;
                if (disc < 0) return false;
                dist = -b - MathF.Sqrt(disc);
                normal = (ray.GetPoint(dist) - center).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - half[i], hi = center[i] + half[i];
                if (MathF.Abs(dir[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = MathF.Min(tMax, t2);
            }
            if (tMin < 0 || tMin > tMax) return false;
            dist = tMin;
            Vector3 n = Vector3.zero;
            n[axis] = dir[axis] > 0 ? -1 : 1;
            normal = n;
            return true;
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q) =>
                (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) ||
                (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float TanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        /// <summary>
        /// Always the screen's aspect, even with a targetTexture, whose own aspect Unity would use.
        /// </summary>
        static float Aspect => (float)Screen.width / Screen.height;

        /// <summary>A ray from the camera through a screen pixel (origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = 2f * pos.x / Screen.width - 1f, ny = 2f * pos.y / Screen.height - 1f;
            Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
            // The ray starts at the camera's position, where Unity starts it on the near clipping
            // plane.
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>Screen pixels of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = MathF.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            float nx = p.x / (z * TanHalf * Aspect), ny = p.y / (z * TanHalf);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>No animation clips ship, so GetClip gives null; the rest holds the requested state.</summary>
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        string playing;

        public AnimationClip GetClip(string name) => null;
        public void CrossFade(string animation) => playing = animation;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing, muted;

        /// <summary>Unmuting a looping source that is playing makes its clip heard again: it is announced.</summary>
        public bool mute
        {
            get => muted;
            set
            {
                bool heardAgain = muted && !value && playing && loop;
                muted = value;
                if (heardAgain) Announce(clip);
            }
        }

        public void Play()
        {
            playing = clip != null;
            Announce(clip);
        }

        /// <summary>
        /// volumeScale is ignored; Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => Announce(oneShot);
        void Announce(AudioClip c)
        {
            if (c != null && !mute) Engine.Output?.Invoke("[Sound] " + c.name);
        }

        // A looping source plays on; a one-shot placeholder clip ends with the frame it started in.
        internal override void EngineUpdate(float deltaTime)
        {
            if (!loop) playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public void Play() => playing = true;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;

        public void SetVertexCount(int count) { var a = new Vector3[count]; Array.Copy(positions, a, Math.Min(count, positions.Length)); positions = a; }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    // Stand-in for the phone's Java ad and billing services: no ad, never paid. Answers go back the
    // way the Java side sends them, by SendMessage to the named object.
    public class AndroidJavaObject
    {
        readonly string className;

        /// <summary>
        /// args are ignored and no Java object is created, unlike Unity, which constructs the Java
        /// class with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;

        public void CallStatic(string methodName, params object[] args)
        {
            switch (methodName)
            {
                // Only these two method names get an answer; any other call does nothing, where
                // Unity would run the Java static method.
                case "WacthAD": Answer("AdvertTool(Instance)", "IsCanWatch", "false"); break;
                case "Pay": Answer("PayCardTool(Instance)", "IsPayOkCallBack", "false|" + args[0] + "|"); break;
            }
        }

        static void Answer(string objectName, string method, string value)
        {
            GameObject go = GameObject.Find(objectName);
            // The answer is delivered at once, inside CallStatic, whereas messages sent from Java
            // reach Unity later on its main thread.
            if (go != null) go.SendMessage(method, value);
            else Debug.LogWarning("SendMessage: object " + objectName + " not found!");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight toward the destination over the ground plane at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public float radius = 0.5f;
        Vector3 target;
        bool hasPath;

        public Vector3 destination { get => target; set => SetDestination(value); }
        /// <summary>
        /// True whenever the agent is enabled and active; Unity also requires the agent to stand on
        /// a baked NavMesh.
        /// </summary>
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            return hasPath = true;
        }

        internal void Move(float dt)
        {
            if (!hasPath) return;
            Vector3 pos = transform.position;
            Vector3 flat = new Vector3(target.x - pos.x, 0, target.z - pos.z);
            float dist = flat.magnitude;
            if (dist <= stoppingDistance + 1e-4f) { hasPath = false; return; }
            float step = MathF.Min(speed * dt, dist - stoppingDistance);
            transform.position = pos + flat * (step / dist);
            // Turns at once to face the target and moves at full speed from the first step;
            // Unity's agent accelerates and turns at its angularSpeed.
            transform.LookAt(new Vector3(target.x, pos.y, target.z));
        }
    }
}
