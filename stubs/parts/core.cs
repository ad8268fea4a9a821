using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): core objects, frame loop and host API.
namespace UnityEngine
{
    // ---------------- Inspector attributes ----------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class TextAreaAttribute : PropertyAttribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute() : this(3, 3) { }
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() : this(8f) { } public SpaceAttribute(float height) { this.height = height; } }
    public sealed class MultilineAttribute : PropertyAttribute { public readonly int lines; public MultilineAttribute() : this(3) { } public MultilineAttribute(int lines) { this.lines = lines; } }

    // ---------------- Enums ----------------
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // ---------------- Object ----------------
    public class Object
    {
        static int nextInstanceID;
        readonly int m_InstanceID = ++nextInstanceID;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get => this is Component c && c.m_GameObject is not null ? c.m_GameObject.m_Name : m_Name;
            set { if (this is Component c && c.m_GameObject is not null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        public int GetInstanceID() => m_InstanceID;
        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_Destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object exists) => exists is not null && !exists.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            if (x is null || y is null) return (x is null || x.m_Destroyed) && (y is null || y.m_Destroyed);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static Object Instantiate(Object original) => EngineHost.Clone(original, null, null);
        public static Object Instantiate(Object original, Transform parent) => EngineHost.Clone(original, parent, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, null, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, null, (position, rotation));

        // Destroy takes effect at the end of the frame (after the optional delay in scaled seconds).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            EngineHost.doomed.Add((obj, Time.timeD + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go is not null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        // Components (or GameObjects) on active scene objects, never prefabs or destroyed ones; T may be an interface.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() => (T)(object)FindObjectOfType(typeof(T));
    }

    // ---------------- Components ----------------
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public Component() { m_GameObject = EngineHost.constructingOwner; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) EngineHost.UpdateEnabled(mb);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake started; ready: Awake returned; enabledState: OnEnable called and not yet matched by OnDisable.
        internal bool awoken, ready, enabledState, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.coroutines.Add(c);
            EngineHost.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, true);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!(EngineHost.Call(this, m, value) is IEnumerator routine)) return null;
            var c = StartCoroutine(routine);
            if (c != null) c.method = methodName;
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(this, c => ReferenceEquals(c, routine));
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, null);

        // Calls a parameterless method by name after `time` scaled seconds; a missing method logs an error.
        public void Invoke(string methodName, float time)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, false);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            EngineHost.invokes.Add((this, m, Time.timeD + time));
        }
    }

    // ---------------- GameObject ----------------
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_IsPrefab, m_DontDestroy;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name;
            CreateComponent(typeof(Transform));
            EngineHost.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent is null || transform.m_Parent.m_GameObject.activeInHierarchy);
        // Host flag: a prefab (or anything parented under one) is out of the scene.
        public bool IsPrefab => m_IsPrefab || (transform.m_Parent is not null && transform.m_Parent.m_GameObject.IsPrefab);
        internal bool IsLive => !m_Destroyed && activeInHierarchy && !IsPrefab;

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            m_Active = value;
            EngineHost.Refresh(this);
        }

        internal Component CreateComponent(Type type)
        {
            var saved = EngineHost.constructingOwner;
            EngineHost.constructingOwner = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { EngineHost.constructingOwner = saved; }
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineHost.FillSerializedDefaults(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType == typeof(RectTransform) && !(transform is RectTransform) ? ReplaceTransform() : transform;
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            // Required components are added first; abstract bases (like Collider) cannot be, as in Unity.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && !req.IsInterface && req != typeof(Collider) && GetComponent(req) is null) AddComponent(req);
            var c = CreateComponent(componentType);
            EngineHost.Refresh(this);
            return c;
        }

        // A RectTransform takes the Transform's place, keeping parent, children and local placement.
        internal RectTransform ReplaceTransform()
        {
            var old = transform;
            var rt = (RectTransform)CreateComponent(typeof(RectTransform));
            m_Components.RemoveAt(m_Components.Count - 1);
            m_Components[0] = rt;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.localPosition = old.m_LocalPosition;
            old.m_Destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        // Depth-first over this object and its children; inactive objects only when asked, as Unity does.
        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in transform.m_Children.ToArray())
                foreach (var c in child.m_GameObject.InChildren(type, includeInactive)) yield return c;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)InChildren(typeof(T), includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t is not null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponent(typeof(T));
                if (c is not null) return (T)(object)c;
            }
            return default;
        }

        // Searches active scene objects; a name with '/' is a path from an object down its children.
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in EngineHost.objects.ToArray())
            {
                if (!go.IsLive || go.m_Name != parts[0]) continue;
                var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t is not null && t.m_GameObject.IsLive) return t.m_GameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.ToArray().FirstOrDefault(g => g.IsLive && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(g => g.IsLive && g.tag == tag).ToArray();

        // Calls the method on every enabled MonoBehaviour of this (active) object; 0 or 1 parameter, any access level.
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (IsLive)
                foreach (var c in m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.m_Enabled || mb.m_Destroyed) continue;
                    var m = EngineHost.FindMethod(mb.GetType(), methodName, true);
                    if (m == null) continue;
                    received = true;
                    EngineHost.Call(mb, m, value);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    // ---------------- Transform ----------------
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent is null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        // Direct children by name, or a path "a/b" down the hierarchy (inactive ones included).
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.m_GameObject.m_Name == part);
                if (t is null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + m_LocalRotation * Mul(m_LocalScale, p);
            return m_Parent is null ? q : m_Parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = m_Parent is null ? p : m_Parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (q - localPosition), m_LocalScale);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation) => position = position + TransformDirection(translation);
        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.x * d.x + d.y * d.y + d.z * d.z > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; t is not null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Can't set a transform as a child of itself."); return; }
            var wp = position; var wr = rotation; var ws = lossyScale;
            bool wasLive = m_GameObject.IsLive;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            if (m_GameObject.IsLive != wasLive) EngineHost.Refresh(m_GameObject);
        }

        internal virtual void CopyFrom(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
    }

    // Stores anchors, pivot, anchoredPosition and sizeDelta as Unity does; localPosition is derived from them and
    // the parent's rect. A RectTransform without a RectTransform parent covers the screen (a screen-space canvas).
    public sealed class RectTransform : Transform
    {
        static readonly Vector2 One = new Vector2(1f, 1f);
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100f, 100f);
        float m_PosZ;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Mul(m_SizeDelta, m_Pivot);
            set { var d = value - offsetMin; m_SizeDelta = m_SizeDelta - d; m_AnchoredPosition = m_AnchoredPosition + Mul(d, One - m_Pivot); }
        }
        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Mul(m_SizeDelta, One - m_Pivot);
            set { var d = value - offsetMax; m_SizeDelta = m_SizeDelta + d; m_AnchoredPosition = m_AnchoredPosition + Mul(d, m_Pivot); }
        }
        internal Vector2 Size => m_Parent is RectTransform p
            ? m_SizeDelta + Mul(m_AnchorMax - m_AnchorMin, p.Size)
            : new Vector2(Screen.width, Screen.height);

        // Where anchoredPosition (0,0) sits in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                if (!(m_Parent is RectTransform p)) return new Vector2(0f, 0f);
                var s = p.Size;
                return Mul(s, m_AnchorMin + Mul(m_AnchorMax - m_AnchorMin, m_Pivot)) - Mul(s, p.m_Pivot);
            }
        }
        public override Vector3 localPosition
        {
            get { var a = AnchorReference + m_AnchoredPosition; return new Vector3(a.x, a.y, m_PosZ); }
            set { m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference; m_PosZ = value.z; }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (!(source is RectTransform r)) return;
            m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot;
            m_AnchoredPosition = r.m_AnchoredPosition; m_SizeDelta = r.m_SizeDelta; m_PosZ = r.m_PosZ;
        }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }

    // ---------------- Camera ----------------
    // Plain perspective camera looking down its local +z.
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.objects.ToArray())
                {
                    if (!go.IsLive || go.tag != "MainCamera") continue;
                    var c = go.GetComponent<Camera>();
                    if (c is not null && c.m_Enabled) return c;
                }
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = l.z * TanHalf, w = h * aspect;
            return new Vector3(0.5f + 0.5f * l.x / w, 0.5f + 0.5f * l.y / h, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = position.z * TanHalf, w = h * aspect;
            var l = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            return new Ray(p, (p - transform.position).normalized);
        }
    }

    // ---------------- Coroutines ----------------
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string method;
        internal EngineHost.Wait wait;
        internal int frame;
        internal double until;
        internal object waitOn;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        public bool isDone => m_Done;
        public float progress => m_Progress;
        public bool allowSceneActivation { get; set; } = true;
    }

    // ---------------- Time, input, screen, platform ----------------
    public static class Time
    {
        internal static double timeD, unscaledD;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float fixedDeltaTime { get; set; } = EngineHost.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = fixedDeltaTime = EngineHost.FrameTime;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // One touch (fingerId 0) and keys fed by the host; each queued event shows in one following frame.
    public static class Input
    {
        static readonly Queue<(TouchPhase phase, Vector2 position)> queued = new Queue<(TouchPhase, Vector2)>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static Touch touch;
        static bool touching;
        static Vector3 mouse;

        internal static void Enqueue(TouchPhase phase, Vector2 position) => queued.Enqueue((phase, position));
        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            if (touching && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)) touching = false;
            if (queued.Count > 0)
            {
                var (phase, pos) = queued.Dequeue();
                if (phase == TouchPhase.Began || !touching)
                {
                    if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
                    {
                        touch = new Touch { fingerId = 0, position = pos, deltaPosition = new Vector2(0f, 0f), phase = TouchPhase.Began };
                        touching = true;
                    }
                }
                else
                {
                    touch.deltaPosition = pos - touch.position;
                    touch.position = pos;
                    touch.phase = phase;
                }
                mouse = new Vector3(pos.x, pos.y, 0f);
            }
            else if (touching)
            {
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = new Vector2(0f, 0f);
            }
            released.Clear(); released.UnionWith(held);
            held.Clear(); held.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            queued.Clear(); pressed.Clear(); held.Clear(); released.Clear();
            touching = false;
            mouse = new Vector3(0f, 0f, 0f);
        }

        public static int touchCount => touching ? 1 : 0;
        public static Touch[] touches => touching ? new[] { touch } : new Touch[0];
        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
            return touch;
        }
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && touching && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        public static bool GetMouseButtonDown(int button) => button == 0 && touching && touch.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touching && touch.phase == TouchPhase.Ended;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    // A 1080x1920 portrait phone; landscape orientations swap the sides.
    public static class Screen
    {
        static bool Landscape => orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight;
        public static int width => Landscape ? 1920 : 1080;
        public static int height => Landscape ? 1080 : 1920;
        public static float dpi { get; set; } = 400f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        // Stable for this machine and user.
        public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
            System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(Text(message));
        public static void LogWarning(object message) => EngineHost.Write("Warning: " + Text(message));
        public static void LogError(object message) => EngineHost.Write("Error: " + Text(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => EngineHost.Write("Error: " + exception);
        static string Text(object message) => message?.ToString() ?? "Null";
    }

    // ---------------- Assets and data ----------------
    public class TextAsset : Object
    {
        [SerializeField] string m_Text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    // Registered assets first; else a TextAsset from <output>/Resources/<path>.csv|.txt|.json.
    public static class Resources
    {
        internal static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path) => Find(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Find(path, typeof(T)) as T;

        static Object Find(string path, Type type)
        {
            if (EngineHost.resources.TryGetValue(path, out var asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                if (asset is Component c && type == typeof(GameObject)) return c.gameObject;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            if (texts.TryGetValue(path, out var cached)) return cached;
            foreach (var ext in new[] { ".csv", ".txt", ".json" })
            {
                var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (System.IO.File.Exists(file))
                    return texts[path] = new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
            }
            return null;
        }
    }

    // Kept in persistentDataPath/playerprefs.json, written on every change, read lazily (again when the path changes).
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string storeDir;
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions
        {
            WriteIndented = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        static string FilePath => System.IO.Path.Combine(storeDir, "playerprefs.json");
        static Store Data
        {
            get
            {
                var dir = Application.persistentDataPath;
                if (store != null && storeDir == dir) return store;
                storeDir = dir;
                store = new Store();
                try
                {
                    if (System.IO.File.Exists(FilePath))
                        store = System.Text.Json.JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(FilePath), options) ?? new Store();
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return store;
            }
        }
        internal static void Unload() => store = null;

        static void Set<T>(Func<Store, Dictionary<string, T>> table, string key, T value)
        {
            var d = Data;
            d.Int.Remove(key); d.Float.Remove(key); d.String.Remove(key);
            table(d)[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(s => s.Int, key, value);
        public static void SetFloat(string key, float value) => Set(s => s.Float, key, value);
        public static void SetString(string key, string value) => Set(s => s.String, key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Data.Int.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Float.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.String.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) { var d = Data; return d.Int.ContainsKey(key) || d.Float.ContainsKey(key) || d.String.ContainsKey(key); }
        public static void DeleteKey(string key) { var d = Data; d.Int.Remove(key); d.Float.Remove(key); d.String.Remove(key); Save(); }
        public static void DeleteAll() { var d = Data; d.Int.Clear(); d.Float.Clear(); d.String.Clear(); Save(); }
        public static void Save()
        {
            var d = Data;
            System.IO.Directory.CreateDirectory(storeDir);
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(d, options));
        }
    }

    // Public and [SerializeField] fields (base class first), nested classes, arrays, List<T>, enums as ints;
    // object references are written as {"instanceID":n} and left untouched when read.
    public static class JsonUtility
    {
        static readonly System.Text.Encodings.Web.JavaScriptEncoder Relaxed = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj is null) return "";
            var stream = new System.IO.MemoryStream();
            using (var w = new System.Text.Json.Utf8JsonWriter(stream, new System.Text.Json.JsonWriterOptions { Indented = prettyPrint, Encoder = Relaxed }))
                WriteObject(w, obj, 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            var obj = EngineHost.NewInstance(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite is null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            System.Text.Json.JsonDocument doc;
            try { doc = System.Text.Json.JsonDocument.Parse(json); }
            catch (System.Text.Json.JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc) ReadInto(objectToOverwrite, doc.RootElement);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // Objects already being written (a reference cycle) and depths past 10 come out empty, as Unity stops there.
        static readonly HashSet<object> writing = new HashSet<object>(ReferenceEqualityComparer.Instance);

        static void WriteObject(System.Text.Json.Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < 10 && writing.Add(obj))
                try
                {
                    foreach (var f in EngineHost.SerializedFields(obj.GetType()))
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        w.WritePropertyName(f.Name);
                        WriteValue(w, f.FieldType, f.GetValue(obj), depth);
                    }
                }
                finally { writing.Remove(obj); }
            w.WriteEndObject();
        }

        static void WriteValue(System.Text.Json.Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (!double.IsFinite(d)) w.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                else if (t == typeof(float)) w.WriteNumberValue((float)v);
                else w.WriteNumberValue(d);
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (t.IsArray || IsList(t))
            {
                w.WriteStartArray();
                if (v is IEnumerable items) foreach (var x in items) WriteValue(w, ElementType(t), x, depth + 1);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? EngineHost.NewInstance(t), depth + 1);
        }

        static void ReadInto(object target, System.Text.Json.JsonElement e)
        {
            if (e.ValueKind != System.Text.Json.JsonValueKind.Object) return;
            foreach (var f in EngineHost.SerializedFields(target.GetType()))
                if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && e.TryGetProperty(f.Name, out var v))
                    f.SetValue(target, ReadValue(f.FieldType, v, f.GetValue(target)));
        }

        static object ReadValue(Type t, System.Text.Json.JsonElement v, object current)
        {
            var kind = v.ValueKind;
            if (t == typeof(string))
                return kind == System.Text.Json.JsonValueKind.String ? v.GetString() : kind == System.Text.Json.JsonValueKind.Null ? "" : v.GetRawText();
            if (t == typeof(bool))
                return kind == System.Text.Json.JsonValueKind.True || (kind == System.Text.Json.JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum || t.IsPrimitive)
            {
                if (t.IsEnum && kind == System.Text.Json.JsonValueKind.String) return Enum.Parse(t, v.GetString());
                if (kind == System.Text.Json.JsonValueKind.Number && !t.IsEnum && t != typeof(float) && t != typeof(double) && v.TryGetInt64(out var l))
                    return Convert.ChangeType(l, t);
                double d = kind == System.Text.Json.JsonValueKind.Number ? v.GetDouble()
                    : kind == System.Text.Json.JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : 0;
                if (t.IsEnum) return Enum.ToObject(t, (long)d);
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                return Convert.ChangeType(Math.Round(d), t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t.IsArray || IsList(t))
            {
                if (kind != System.Text.Json.JsonValueKind.Array) return current;
                var items = v.EnumerateArray().Select(x => ReadValue(ElementType(t), x, null)).ToList();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(ElementType(t), items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (kind != System.Text.Json.JsonValueKind.Object) return current;
            var obj = current ?? EngineHost.NewInstance(t);
            ReadInto(obj, v);
            return obj;
        }
    }

    // ---------------- Host API (not a Unity name) ----------------
    public static class EngineHost
    {
        internal const float FrameTime = 1f / 30f;
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }

        // Where Debug output goes.
        public static Action<string> Log = Console.WriteLine;

        static string dataPath;
        public static string PersistentDataPath
        {
            get
            {
                if (dataPath != null) return dataPath;
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(env) ? System.IO.Path.Combine(AppContext.BaseDirectory, "userdata") : env;
            }
            set => dataPath = value;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static GameObject constructingOwner;
        internal static string activeScene = "";
        internal static int deferDepth;
        static bool loading, inFrame;
        static string pendingScene;
        static SceneManagement.LoadSceneMode pendingMode;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static double fixedClock;

        internal static void Write(string text) => Log?.Invoke(text);
        internal static bool Deferred => deferDepth > 0 || loading;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.m_IsPrefab = true;
            return go;
        }

        public static void LoadFirstScene(string name)
        {
            if (!scenes.ContainsKey(name)) { SceneManagement.SceneManager.LoadScene(name); return; }
            pendingScene = null;
            pendingOps.Clear();
            DoLoad(name, SceneManagement.LoadSceneMode.Single);
            if (!inFrame) { ProcessLoads(); Compact(); }
        }

        public static void TouchBegan(Vector2 position) => Input.Enqueue(TouchPhase.Began, position);
        public static void TouchMoved(Vector2 position) => Input.Enqueue(TouchPhase.Moved, position);
        public static void TouchEnded(Vector2 position) => Input.Enqueue(TouchPhase.Ended, position);
        public static void PressKey(KeyCode key) => Input.Press(key);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        // One frame of 1/30 s: input, Start, Update, coroutines and Invokes, fixed steps, LateUpdate,
        // end-of-frame coroutines, pending Destroy, pending scene load.
        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                Compact();
                Time.frameCount++;
                Time.unscaledDeltaTime = FrameTime;
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.timeD += Time.deltaTime;
                Time.unscaledD += FrameTime;
                Input.NextFrame();
                for (int i = 0; i < behaviours.Count; i++)
                {
                    var b = behaviours[i];
                    if (!b.started && b.enabledState && !b.m_Destroyed) { b.started = true; Send(b, "Start"); }
                }
                ForEach("Update");
                Resume(Wait.Frame);
                foreach (var inv in invokes.Where(x => x.due <= Time.timeD + 1e-6).OrderBy(x => x.due).ToList())
                {
                    invokes.Remove(inv);
                    if (!inv.target.m_Destroyed) Call(inv.target, inv.method, null);
                }
                if (Time.timeScale > 0f)
                {
                    fixedClock += Time.deltaTime;
                    while (fixedClock >= Time.fixedDeltaTime - 1e-6) { fixedClock -= Time.fixedDeltaTime; FixedStep(); }
                }
                ForEach("LateUpdate");
                Resume(Wait.EndOfFrame);
                foreach (var d in doomed.Where(x => x.due <= Time.timeD + 1e-6).ToList())
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }
                ProcessLoads();
            }
            finally { inFrame = false; }
            Compact();
        }

        static void FixedStep()
        {
            float dt = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            try
            {
                ForEach("FixedUpdate");
                try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                Resume(Wait.Fixed);
            }
            finally { Time.deltaTime = dt; }
        }

        static void ForEach(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b.started && b.enabledState && !b.m_Destroyed) Send(b, message);
            }
        }

        // Destroys everything at once (newest first, so OnDestroy handlers still find the older managers)
        // and clears the host's registrations, input and time.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && objects.Any(g => !g.m_Destroyed); pass++)
                foreach (var go in Enumerable.Reverse(objects.ToArray()))
                    if (!go.m_Destroyed && go.transform.m_Parent is null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            scenes.Clear(); resources.Clear(); Resources.texts.Clear();
            pendingScene = null; pendingOps.Clear();
            activeScene = "";
            deferDepth = 0; loading = false; fixedClock = 0;
            Input.Reset(); Time.Reset(); PlayerPrefs.Unload();
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.dpi = 400f;
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.target.m_Destroyed);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, SceneManagement.LoadSceneMode mode, bool async)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            pendingScene = name;
            pendingMode = mode;
            var op = async ? new AsyncOperation() : null;
            if (op != null) pendingOps.Add(op);
            if (!inFrame && !loading) { ProcessLoads(); Compact(); }
            return op;
        }

        static void ProcessLoads()
        {
            while (pendingScene != null && pendingOps.All(o => o.allowSceneActivation))
            {
                var name = pendingScene;
                var ops = pendingOps.ToArray();
                pendingScene = null;
                pendingOps.Clear();
                DoLoad(name, pendingMode);
                foreach (var op in ops) { op.m_Done = true; op.m_Progress = 1f; }
                if (inFrame) break;
            }
            foreach (var op in pendingOps) op.m_Progress = 0.9f;
        }

        // Unloads the scene (not DontDestroyOnLoad objects, not prefabs), runs the builder with Awake/OnEnable
        // held back, then wakes every active object in creation order.
        static void DoLoad(string name, SceneManagement.LoadSceneMode mode)
        {
            if (mode == SceneManagement.LoadSceneMode.Single)
            {
                foreach (var go in objects.ToArray())
                    if (!go.m_Destroyed && go.transform.m_Parent is null && !go.m_DontDestroy && !go.m_IsPrefab) DestroyNow(go);
                activeScene = name;
            }
            loading = true;
            try { scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = false; }
            RefreshList(objects.ToList());
        }

        // ---- lifecycle ----
        internal static void Refresh(GameObject root)
        {
            if (Deferred) return;
            var list = new List<GameObject>();
            Collect(root, list);
            RefreshList(list);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var t in go.transform.m_Children) Collect(t.m_GameObject, list);
        }

        // Awake for behaviours on live objects not yet awake, then OnEnable/OnDisable to match each state.
        static void RefreshList(List<GameObject> list)
        {
            foreach (var go in list)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken && !mb.m_Destroyed && go.IsLive)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                        mb.ready = true;
                    }
            foreach (var go in list)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) UpdateEnabled(mb);
        }

        internal static void UpdateEnabled(MonoBehaviour mb)
        {
            if (Deferred) return;
            bool live = mb.m_GameObject.IsLive, want = live && mb.ready && mb.m_Enabled;
            if (want != mb.enabledState)
            {
                mb.enabledState = want;
                Send(mb, want ? "OnEnable" : "OnDisable");
            }
            if (!live) StopCoroutines(mb, null);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_Destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (o is GameObject go)
            {
                var list = new List<GameObject>();
                Collect(go, list);
                var mbs = list.SelectMany(g => g.m_Components).OfType<MonoBehaviour>().Where(m => !m.m_Destroyed).ToList();
                foreach (var mb in mbs) if (mb.enabledState) { mb.enabledState = false; Send(mb, "OnDisable"); }
                foreach (var mb in mbs) if (mb.awoken) Send(mb, "OnDestroy");
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (var g in list)
                {
                    g.m_Destroyed = true;
                    foreach (var c in g.m_Components) c.m_Destroyed = true;
                }
                foreach (var mb in mbs) StopCoroutines(mb, null);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabledState) { mb.enabledState = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                }
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        // ---- messages by reflection (any access level, searched up to MonoBehaviour) ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, bool allowParameter)
        {
            var key = (type, name, allowParameter);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (allowParameter ? 1 : 0))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methodCache[key] = found;
        }

        // Exceptions from game code are logged and the loop goes on, as in Unity.
        internal static object Call(object target, MethodInfo method, object argument)
        {
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { argument };
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        static void Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message, false);
            if (m != null && Call(mb, m, null) is IEnumerator routine && message == "Start") mb.StartCoroutine(routine);
        }

        // ---- coroutines ----
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, owner) && (match == null || match(c))) c.done = true;
        }

        // Runs the coroutine until its next yield and records what it waits for.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                c.frame = Time.frameCount;
                c.waitOn = null;
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wait = Wait.Seconds; c.until = Time.timeD + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.wait = Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: c.wait = Wait.Fixed; return;
                    case Coroutine other:
                        if (other.done) continue;
                        c.wait = Wait.Other; c.waitOn = other; return;
                    case AsyncOperation op: c.wait = Wait.Other; c.waitOn = op; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.wait = Wait.Frame; return;
                }
            }
        }

        static void Resume(Wait phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.m_GameObject.IsLive) { c.done = true; continue; }
                bool later = c.frame < Time.frameCount;
                bool ready = phase == Wait.Frame
                    ? (c.wait == Wait.Frame && later)
                      || (c.wait == Wait.Seconds && later && Time.timeD >= c.until - 1e-6)
                      || (c.wait == Wait.Other && (c.waitOn is Coroutine x ? x.done : ((AsyncOperation)c.waitOn).m_Done))
                    : c.wait == phase;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate: deep clone with references inside the hierarchy pointed at the clones ----
        internal static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? at)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = null;
            deferDepth++;
            try
            {
                if (original is GameObject || original is Component)
                {
                    var source = original as GameObject ?? ((Component)original).m_GameObject;
                    root = CloneTree(source, map);
                    root.m_Name = source.m_Name + "(Clone)";
                    foreach (var pair in map.ToArray())
                        if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Object)pair.Value, map);
                    if (parent is not null) root.transform.SetParent(parent, false);
                    if (at.HasValue) { root.transform.position = at.Value.position; root.transform.rotation = at.Value.rotation; }
                }
                else
                {
                    var copy = (Object)NewInstance(original.GetType());
                    map[original] = copy;
                    CopyFields(original, copy, map);
                    copy.m_Name = original.m_Name + "(Clone)";
                }
            }
            finally { deferDepth--; }
            if (root is not null) Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.m_Name) { tag = source.tag, layer = source.layer };
            copy.m_Active = source.m_Active;
            if (source.transform is RectTransform) copy.ReplaceTransform();
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.m_Components.ToArray())
                if (!(c is Transform) && !c.m_Destroyed) map[c] = copy.CreateComponent(c.GetType());
            foreach (var child in source.transform.m_Children.ToArray())
            {
                var cc = CloneTree(child.m_GameObject, map);
                cc.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(copy, CloneValue(f.GetValue(source), map));
            if (source is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
            FillSerializedDefaults(copy);
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v is null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate d) return Rebind(d, map);
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (var x in (IList)v) list.Add(CloneValue(x, map));
                return list;
            }
            if (IsSystem(t)) return v;
            // A plain class or struct: every instance field except event backing fields.
            var copy = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : NewInstance(t);
            if (!t.IsValueType) map[v] = copy;
            foreach (var f in AllFields(t)) f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }

        // Delegates whose target was cloned are bound to the clone with the same method.
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var target = part.Target;
                var bound = target != null && map.TryGetValue(target, out var clone) ? Delegate.CreateDelegate(part.GetType(), clone, part.Method) : part;
                result = Delegate.Combine(result, bound);
            }
            return result;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- serialized fields, as Unity picks them ----
        static readonly Dictionary<Type, FieldInfo[]> serializedCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> allFieldsCache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsSystem(Type t) => t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        static bool IsCoreType(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
            return !t.IsInterface && !t.IsAbstract && !t.IsPointer && !IsSystem(t);
        }

        // Public non-readonly fields not [NonSerialized], plus [SerializeField] ones; base class fields first.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedCache.TryGetValue(type, out var cached)) return cached;
            var chain = new Stack<Type>();
            for (var t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType) chain.Push(t);
            var list = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        list.Add(f);
            return serializedCache[type] = list.ToArray();
        }

        static FieldInfo[] AllFields(Type type)
        {
            if (allFieldsCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                list.AddRange(t.GetFields(Declared).Where(f => t.GetEvent(f.Name, Declared) == null));
            return allFieldsCache[type] = list.ToArray();
        }

        // Unity never leaves a serialized string, array or list null.
        internal static void FillSerializedDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
    }

    // Loads run the host's registered builder at the end of the frame (at once outside a frame).
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { m_Name = EngineHost.activeScene };
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName, LoadSceneMode.Single, false);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.RequestLoad(sceneName, mode, false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoad(sceneName, LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => EngineHost.RequestLoad(sceneName, mode, true);
    }
}
