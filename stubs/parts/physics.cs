using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// Stand-in for the Unity engine (UnityEngine): plain physics, rendering, audio and animation components.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    /// <summary>Plain rigid-body physics, stepped by the core once per fixed step.</summary>
    public static class Physics
    {
        const float Bounce = 0.3f;       // restitution of every solid contact
        const float Friction = 0.6f;     // Coulomb friction of every solid contact
        const float Skin = 0.01f;        // bodies this close still count as touching
        const float MaxMove = 0.1f;      // longest move per sub-step, so fast bodies do not tunnel

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        /// <summary>Contacts slower than this along the normal do not bounce.</summary>
        public static float bounceThreshold { get; set; } = 2f;

        // Pairs touching after the last step; the value tells whether the pair was a trigger pair.
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        public static void Simulate(float step)
        {
            if (step <= 0f) return;
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            float maxSpeed = 0f;
            foreach (Rigidbody body in bodies)
            {
                body.Integrate(step);
                if (!body.isKinematic) maxSpeed = Mathf.Max(maxSpeed, body.velocity.magnitude);
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            Rigidbody[] owners = colliders.Select(c => c.attachedRigidbody).ToArray();
            int substeps = Math.Clamp((int)Math.Ceiling(maxSpeed * step / MaxMove), 1, 64);
            var touching = new Dictionary<Pair, bool>();
            var messages = new List<Action>();
            for (int s = 0; s < substeps; s++)
            {
                foreach (Rigidbody body in bodies)
                    if (!body.isKinematic) body.Move(step / substeps);
                for (int i = 0; i < colliders.Length; i++)
                    for (int j = i + 1; j < colliders.Length; j++)
                        Test(colliders[i], owners[i], colliders[j], owners[j], touching, messages);
            }
            // A trigger pair still alive on both sides but no longer overlapping raises OnTriggerExit.
            // Pairs whose collider was disabled, deactivated or destroyed are dropped silently, as in Unity.
            foreach (KeyValuePair<Pair, bool> old in contacts)
            {
                if (!old.Value || touching.ContainsKey(old.Key)) continue;
                Collider a = old.Key.a, b = old.Key.b;
                if (!colliders.Contains(a) || !colliders.Contains(b)) continue;
                messages.Add(() => { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); });
            }
            contacts = touching;
            foreach (Action message in messages) message();
        }

        static void Test(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Dictionary<Pair, bool> touching, List<Action> messages)
        {
            if (ra == null && rb == null) return;
            if (ra != null && ReferenceEquals(ra, rb)) return;
            if (!a.GetShape(out Shape sa) || !b.GetShape(out Shape sb)) return;
            bool trigger = a.isTrigger || b.isTrigger;
            bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
            if (!trigger && !dynA && !dynB) return;
            if (!Contact(sa, sb, out Vector3 normal, out float depth)) return;
            if (trigger ? depth < 0f : depth < -Skin) return;

            var pair = new Pair(a, b);
            if (!touching.ContainsKey(pair))
            {
                touching[pair] = trigger;
                bool was = contacts.TryGetValue(pair, out bool wasTrigger) && wasTrigger == trigger;
                if (!was)
                {
                    if (trigger)
                        messages.Add(() => { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); });
                    else
                    {
                        Vector3 va = Velocity(ra), vb = Velocity(rb);
                        var toA = new Collision(b, rb, va - vb);
                        var toB = new Collision(a, ra, va - vb);
                        messages.Add(() => { Send(a, "OnCollisionEnter", toA); Send(b, "OnCollisionEnter", toB); });
                    }
                }
            }
            if (!trigger) Resolve(ra, dynA, rb, dynB, normal, depth);
        }

        static Vector3 Velocity(Rigidbody body)
        {
            return body != null && !body.isKinematic ? body.velocity : Vector3.zero;
        }

        // Pushes the dynamic side(s) out along the normal (which points from b to a) and reflects the
        // approach velocity with a small bounce, or stops it when slow; friction slows sliding.
        static void Resolve(Rigidbody ra, bool dynA, Rigidbody rb, bool dynB, Vector3 normal, float depth)
        {
            float ima = dynA ? 1f / ra.mass : 0f, imb = dynB ? 1f / rb.mass : 0f, im = ima + imb;
            if (im <= 0f) return;
            if (depth > 0f)
            {
                Vector3 push = normal * (depth / im);
                if (dynA) ra.transform.position = ra.transform.position + push * ima;
                if (dynB) rb.transform.position = rb.transform.position - push * imb;
            }
            Vector3 relative = Velocity(ra) - Velocity(rb);
            float vn = Vector3.Dot(relative, normal);
            if (vn >= 0f) return;
            float restitution = -vn > bounceThreshold ? Bounce : 0f;
            float j = -(1f + restitution) * vn / im;
            Vector3 impulse = normal * j;
            Vector3 tangent = relative - normal * vn;
            float vt = tangent.magnitude;
            if (vt > 1e-5f) impulse = impulse - tangent * (Mathf.Min(Friction * j, vt / im) / vt);
            if (dynA) ra.velocity = ra.velocity + impulse * ima;
            if (dynB) rb.velocity = rb.velocity - impulse * imb;
        }

        static void Send(Collider self, string message, object other)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        // Depth > 0: overlap; depth < 0: gap. The normal points from b towards a.
        static bool Contact(Shape a, Shape b, out Vector3 normal, out float depth)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.center - b.center;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : new Vector3(0f, 1f, 0f);
                depth = a.radius + b.radius - dist;
                return true;
            }
            if (a.sphere) return SphereBox(a, b, out normal, out depth);
            if (b.sphere)
            {
                bool ok = SphereBox(b, a, out normal, out depth);
                normal = -normal;
                return ok;
            }
            // Box against box: world-space bounding boxes.
            a.Bounds(out Vector3 aMin, out Vector3 aMax);
            b.Bounds(out Vector3 bMin, out Vector3 bMax);
            float[] overlap = {
                Mathf.Min(aMax.x, bMax.x) - Mathf.Max(aMin.x, bMin.x),
                Mathf.Min(aMax.y, bMax.y) - Mathf.Max(aMin.y, bMin.y),
                Mathf.Min(aMax.z, bMax.z) - Mathf.Max(aMin.z, bMin.z) };
            int axis = 0;
            for (int i = 1; i < 3; i++) if (overlap[i] < overlap[axis]) axis = i;
            depth = overlap[axis];
            float side = Get(a.center - b.center, axis) >= 0f ? 1f : -1f;
            normal = Axis(axis) * side;
            return true;
        }

        // Sphere s against oriented box b; the normal points from the box towards the sphere.
        static bool SphereBox(Shape s, Shape b, out Vector3 normal, out float depth)
        {
            var inverse = new Quaternion(-b.rotation.x, -b.rotation.y, -b.rotation.z, b.rotation.w);
            Vector3 local = inverse * (s.center - b.center);
            Vector3 clamped = new Vector3(
                Mathf.Clamp(local.x, -b.half.x, b.half.x),
                Mathf.Clamp(local.y, -b.half.y, b.half.y),
                Mathf.Clamp(local.z, -b.half.z, b.half.z));
            Vector3 diff = local - clamped;
            float dist = diff.magnitude;
            if (dist > 1e-6f)
            {
                normal = b.rotation * (diff / dist);
                depth = s.radius - dist;
                return true;
            }
            // Centre inside the box: leave through the nearest face.
            int axis = 0;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float room = Get(b.half, i) - Mathf.Abs(Get(local, i));
                if (room < best) { best = room; axis = i; }
            }
            normal = b.rotation * (Axis(axis) * (Get(local, axis) >= 0f ? 1f : -1f));
            depth = s.radius + best;
            return true;
        }

        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 Axis(int i) { return new Vector3(i == 0 ? 1f : 0f, i == 1 ? 1f : 0f, i == 2 ? 1f : 0f); }

        /// <summary>World-space shape of a collider.</summary>
        internal struct Shape
        {
            public bool sphere;
            public Vector3 center, half;
            public float radius;
            public Quaternion rotation;

            public void Bounds(out Vector3 min, out Vector3 max)
            {
                min = max = center;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + rotation * new Vector3(
                        (i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    min = new Vector3(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y), Mathf.Min(min.z, corner.z));
                    max = new Vector3(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y), Mathf.Max(max.z, corner.z));
                }
            }
        }

        /// <summary>An unordered pair of colliders.</summary>
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
            public override bool Equals(object o) { return o is Pair p && Equals(p); }
            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private float m_MaxAngularVelocity = 7f;

        private Vector3 m_Velocity, m_AngularVelocity;
        // Pending forces (N, continuous) and impulses (N·s), applied at the next step.
        private Vector3 m_Force, m_Impulse, m_Torque, m_AngularImpulse;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
        public float drag { get { return m_Drag; } set { m_Drag = Mathf.Max(value, 0f); } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = Mathf.Max(value, 0f); } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public float maxAngularVelocity { get { return m_MaxAngularVelocity; } set { m_MaxAngularVelocity = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: m_Force = m_Force + force; break;
                case ForceMode.Acceleration: m_Force = m_Force + force * m_Mass; break;
                case ForceMode.Impulse: m_Impulse = m_Impulse + force; break;
                case ForceMode.VelocityChange: m_Impulse = m_Impulse + force * m_Mass; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            float inertia = Inertia();
            switch (mode)
            {
                case ForceMode.Force: m_Torque = m_Torque + torque; break;
                case ForceMode.Acceleration: m_Torque = m_Torque + torque * inertia; break;
                case ForceMode.Impulse: m_AngularImpulse = m_AngularImpulse + torque; break;
                case ForceMode.VelocityChange: m_AngularImpulse = m_AngularImpulse + torque * inertia; break;
            }
        }

        // Moment of inertia of a solid sphere of the first SphereCollider's radius (0.5 without one).
        float Inertia()
        {
            SphereCollider sphere = GetComponent<SphereCollider>();
            float r = 0.5f;
            if (sphere != null)
            {
                Vector3 s = transform.lossyScale;
                r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
            return Mathf.Max(0.4f * m_Mass * r * r, 1e-6f);
        }

        // Applies gravity, ConstantForce, pending forces and drag to the velocities.
        internal void Integrate(float dt)
        {
            if (!m_IsKinematic)
            {
                Vector3 force = m_Force, torque = m_Torque;
                ConstantForce constant = GetComponent<ConstantForce>();
                if (constant != null && constant.enabled)
                {
                    force = force + constant.force + transform.rotation * constant.relativeForce;
                    torque = torque + constant.torque + transform.rotation * constant.relativeTorque;
                }
                float inertia = Inertia();
                if (m_UseGravity) m_Velocity = m_Velocity + Physics.gravity * dt;
                m_Velocity = m_Velocity + force * (dt / m_Mass) + m_Impulse / m_Mass;
                m_AngularVelocity = m_AngularVelocity + torque * (dt / inertia) + m_AngularImpulse / inertia;
                m_Velocity = m_Velocity * Mathf.Clamp01(1f - m_Drag * dt);
                m_AngularVelocity = m_AngularVelocity * Mathf.Clamp01(1f - m_AngularDrag * dt);
                float spin = m_AngularVelocity.magnitude;
                if (spin > m_MaxAngularVelocity) m_AngularVelocity = m_AngularVelocity * (m_MaxAngularVelocity / spin);
            }
            m_Force = m_Impulse = m_Torque = m_AngularImpulse = Vector3.zero;
        }

        internal void Move(float dt)
        {
            transform.position = transform.position + m_Velocity * dt;
            float spin = m_AngularVelocity.magnitude;
            if (spin > 1e-6f)
                transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, m_AngularVelocity / spin) * transform.rotation;
        }
    }

    /// <summary>Adds its forces and torques to the Rigidbody of its object every physics step.</summary>
    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        [SerializeField] private Vector3 m_Force, m_RelativeForce, m_Torque, m_RelativeTorque;

        public Vector3 force { get { return m_Force; } set { m_Force = value; } }
        public Vector3 relativeForce { get { return m_RelativeForce; } set { m_RelativeForce = value; } }
        public Vector3 torque { get { return m_Torque; } set { m_Torque = value; } }
        public Vector3 relativeTorque { get { return m_RelativeTorque; } set { m_RelativeTorque = value; } }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual bool GetShape(out Physics.Shape shape) { shape = default(Physics.Shape); return false; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool GetShape(out Physics.Shape shape)
        {
            Vector3 s = transform.lossyScale;
            shape = new Physics.Shape
            {
                center = transform.TransformPoint(m_Center),
                half = new Vector3(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y), Mathf.Abs(m_Size.z * s.z)) * 0.5f,
                rotation = transform.rotation
            };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override bool GetShape(out Physics.Shape shape)
        {
            Vector3 s = transform.lossyScale;
            shape = new Physics.Shape
            {
                sphere = true,
                center = transform.TransformPoint(m_Center),
                radius = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))),
                rotation = transform.rotation
            };
            return true;
        }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity)
        {
            collider = other;
            rigidbody = otherBody;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    /// <summary>Keeps the parameters and played states; the host reads CurrentState.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<int, string> m_States = new Dictionary<int, string>();

        /// <summary>Host side: the state last started with Play (any layer), or null.</summary>
        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool value) && value; }
        /// <summary>A trigger stays set until reset (no controller here consumes it); GetBool reads it.</summary>
        public void SetTrigger(string name) { m_Bools[name] = true; }
        public void ResetTrigger(string name) { m_Bools[name] = false; }

        public void Play(string stateName, int layer = -1)
        {
            m_States[layer < 0 ? 0 : layer] = stateName;
            CurrentState = stateName;
        }

        /// <summary>Host side: the state last played on a layer, or null.</summary>
        public string GetCurrentState(int layer)
        {
            return m_States.TryGetValue(layer, out string state) ? state : null;
        }
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;

        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        /// <summary>Length in seconds.</summary>
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }
    }

    /// <summary>Plays clips on the real-time clock: isPlaying holds while a clip (or a one-shot) lasts.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        [SerializeField] private float m_Volume = 1f;

        private bool m_Playing;
        private float m_PlayStart;
        private float m_OneShotEnd = float.NegativeInfinity;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                bool main = m_Playing && clip != null && (loop || now - m_PlayStart < Duration(clip));
                return main || now < m_OneShotEnd;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_PlayStart = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + Duration(clip));
        }

        float Duration(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
    }

    /// <summary>
    /// Emits emissionRate particles a second for duration seconds (for ever when looping), each living
    /// startLifetime seconds, on the game clock. With playOnAwake it plays from its creation.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public float startLifetime = 1f;
        public float emissionRate = 10f;
        public bool playOnAwake = true;

        private float m_PlayTime = Time.time;
        private float m_StopTime = float.PositiveInfinity;
        private bool m_Played;

        bool Started { get { return m_Played || playOnAwake; } }
        float EmitEnd { get { return Mathf.Min(m_StopTime, loop ? float.PositiveInfinity : m_PlayTime + duration); } }

        public int particleCount
        {
            get
            {
                if (!Started) return 0;
                float now = Time.time;
                float from = Mathf.Max(m_PlayTime, now - startLifetime), to = Mathf.Min(now, EmitEnd);
                return to > from ? Mathf.CeilToInt((to - from) * emissionRate) : 0;
            }
        }

        public bool isPlaying { get { return Started && (Time.time < EmitEnd || particleCount > 0); } }

        public void Play()
        {
            if (isPlaying && m_StopTime == float.PositiveInfinity) return;
            m_Played = true;
            m_PlayTime = Time.time;
            m_StopTime = float.PositiveInfinity;
        }

        /// <summary>Stops emitting; live particles fade out over their lifetime.</summary>
        public void Stop()
        {
            if (Started) m_StopTime = Mathf.Min(m_StopTime, Time.time);
        }
    }

    public class TrailRenderer : Component
    {
        /// <summary>Removes all points of the trail; nothing is drawn here, so no points are kept.</summary>
        public void Clear() { }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public sealed class Sprite : Object
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }

    /// <summary>Fades its UI subtree and decides whether the Selectables under it can be used.</summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}
