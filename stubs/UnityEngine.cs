// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.SceneManagement), written from
// the game's calls and Unity's documented behaviour: core objects and components, the frame loop and
// the host API (EngineHost), math types, plain physics, rendering, audio and animation components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// Core objects, frame loop and host API.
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
        /// <summary>
        /// The menu name and order are dropped here, while Unity keeps them as componentMenu and
        /// componentOrder.
        /// </summary>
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
            // When target is a child, this marks the root of its hierarchy instead. Unity only
            // accepts a root object, or a component on one, and otherwise logs a warning and does
            // nothing.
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

        /// <summary>
        /// Any string is accepted here. Unity raises an error for a tag that is not defined in the
        /// Tag Manager, both when setting it and in CompareTag or the tag searches.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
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
            // A destroyed object is silently ignored here. In Unity, touching a destroyed
            // GameObject throws a MissingReferenceException.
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
            // A leading '/' is simply trimmed, so the first name can match an object that has a
            // parent. In Unity, a leading '/' asks for an object with no parent.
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
                    // Disabled behaviours are skipped here. Unity still delivers SendMessage to a
                    // disabled script as long as its GameObject is active.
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
        // Stored normalized, as Unity does (scripts pass e.g. new Quaternion(90, 0, 0, 90)).
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = Quaternion.Normalize(value); }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = Quaternion.Normalize(m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value);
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
        /// <summary>
        /// This is always derived from the fixed screen size and cannot be set. In Unity,
        /// Camera.aspect is writable and follows the camera's viewport rect.
        /// </summary>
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
        /// <summary>
        /// This advances with the simulated frames, so it is the same clock as unscaledTime. In
        /// Unity it measures real wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledD;
        /// <summary>
        /// Every frame lasts exactly 1/30 s here, scaled by timeScale, whatever the wall clock
        /// does. In Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = EngineHost.FrameTime;
        /// <summary>
        /// This starts at one frame (1/30 s), so at timeScale 1 each frame runs exactly one fixed
        /// step. Unity's default is 0.02 s.
        /// </summary>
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
        /// <summary>
        /// Only button 0 exists, and it is driven by the single touch. Buttons 1 and 2 always read
        /// false here, whereas Unity reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && touching && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        public static bool GetMouseButtonDown(int button) => button == 0 && touching && touch.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touching && touch.phase == TouchPhase.Ended;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>
        /// This reads the same set as GetKey. Here a pressed key is held for exactly one frame, so
        /// "down" and "held" coincide. In Unity, GetKey stays true for as long as the key is kept
        /// down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    // A 1080x1920 portrait phone; landscape orientations swap the sides.
    public static class Screen
    {
        static bool Landscape => orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight;
        /// <summary>
        /// The sides are fixed numbers chosen by orientation alone. Unity reports the real window
        /// or device resolution.
        /// </summary>
        public static int width => Landscape ? 1920 : 1080;
        public static int height => Landscape ? 1080 : 1920;
        /// <summary>
        /// Writable here. In Unity, Screen.dpi is read-only and comes from the device.
        /// </summary>
        public static float dpi { get; set; } = 400f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        /// <summary>
        /// This is always Android, whatever the program runs on. Unity returns the actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// This comes from EngineHost: a path it was given, else the GAME_DATA_PATH variable, else
        /// a userdata folder beside the program. Unity uses its own per-platform application
        /// folder.
        /// </summary>
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        /// <summary>
        /// This only logs the URL. Unity hands it to the system to open.
        /// </summary>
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
            // Any type is built here, including a UnityEngine.Object such as a MonoBehaviour.
            // Unity's FromJson refuses such types with an ArgumentException and leaves them to
            // FromJsonOverwrite.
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
                // Fixed steps, meaning FixedUpdate and physics, run here after Update, coroutines
                // and Invokes. Unity runs FixedUpdate and the physics step before Update in each
                // frame.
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

        // The application quits: every live behaviour gets OnApplicationQuit, as Unity sends it.
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.m_Destroyed) Send(b, "OnApplicationQuit");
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
            // Every field of the nested object is copied, including private, unmarked ones. Unity
            // clones through serialization, so such fields of a nested object keep their
            // initializer values in a Unity clone.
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
            // Any plain class or struct outside the System namespaces counts as serializable here.
            // Unity serializes a custom class or struct only when it carries
            // [System.Serializable].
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

// Math types.
namespace UnityEngine
{
    // Float maths in Unity's terms (degrees helpers, clamped interpolation, angle wrapping).
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Exp(float power) { return (float)Math.Exp(power); }
        public static float Log(float f) { return (float)Math.Log(f); }
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }
        public static float Log10(float f) { return (float)Math.Log10(f); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(params float[] values) { return values.Length == 0 ? 0f : values.Min(); }
        public static int Min(params int[] values) { return values.Length == 0 ? 0 : values.Min(); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(params float[] values) { return values.Length == 0 ? 0f : values.Max(); }
        public static int Max(params int[] values) { return values.Length == 0 ? 0 : values.Max(); }

        // Round and RoundToInt round halves to the even number, like .NET's Math.Round.
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Sign(target - current) * maxDelta;
        }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Max(1e-6f * Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }

        // Repeat wraps t into [0, length); PingPong bounces it between 0 and length.
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }

        // Shortest signed difference between two angles in degrees, in (-180, 180].
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f) delta -= 360f;
            return delta;
        }

        public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = DeltaAngle(current, target);
            if (-maxDelta < delta && delta < maxDelta) return target;
            return MoveTowards(current, current + delta, maxDelta);
        }
    }

    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float this[int index]
        {
            get { switch (index) { case 0: return x; case 1: return y; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
            set { switch (index) { case 0: x = value; break; case 1: y = value; break; default: throw new IndexOutOfRangeException("Invalid Vector2 index!"); } }
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }

        public void Set(float newX, float newY) { x = newX; y = newY; }
        public void Normalize()
        {
            float mag = magnitude;
            this = mag > 1e-5f ? this / mag : zero;
        }
        public void Scale(Vector2 scale) { x *= scale.x; y *= scale.y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            float dist = d.magnitude;
            if (dist <= maxDistanceDelta || dist == 0f) return target;
            return current + d / dist * maxDistanceDelta;
        }
        public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
        public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static float SqrMagnitude(Vector2 a) { return a.sqrMagnitude; }
        public static float Angle(Vector2 from, Vector2 to)
        {
            float denom = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (denom < 1e-15f) return 0f;
            return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / denom, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
        public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.x / b.x, a.y / b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        // Both conversions live here, as in Unity; z is dropped or set to 0.
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override bool Equals(object other) { return other is Vector2 && Equals((Vector2)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return ToString("F2"); }
        public string ToString(string format)
        {
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ")";
        }
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

        public float this[int index]
        {
            get { switch (index) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
            set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return Normalize(this); } }

        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
        public void Normalize() { this = Normalize(this); }
        public void Scale(Vector3 scale) { x *= scale.x; y *= scale.y; z *= scale.z; }

        public static Vector3 Normalize(Vector3 value)
        {
            float mag = value.magnitude;
            return mag > 1e-5f ? value / mag : zero;
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float dist = d.magnitude;
            if (dist <= maxDistanceDelta || dist == 0f) return target;
            return current + d / dist * maxDistanceDelta;
        }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static float Magnitude(Vector3 a) { return a.magnitude; }
        public static float SqrMagnitude(Vector3 a) { return a.sqrMagnitude; }
        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            float sqr = vector.sqrMagnitude;
            if (sqr <= maxLength * maxLength) return vector;
            return vector / (float)Math.Sqrt(sqr) * maxLength;
        }
        public static Vector3 Project(Vector3 vector, Vector3 onNormal)
        {
            float sqr = onNormal.sqrMagnitude;
            if (sqr < Mathf.Epsilon) return zero;
            return onNormal * (Dot(vector, onNormal) / sqr);
        }
        public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) { return vector - Project(vector, planeNormal); }
        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) { return inDirection - 2f * Dot(inNormal, inDirection) * inNormal; }
        public static float Angle(Vector3 from, Vector3 to)
        {
            float denom = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (denom < 1e-15f) return 0f;
            return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / denom, -1f, 1f)) * Mathf.Rad2Deg;
        }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
        public override bool Equals(object other) { return other is Vector3 && Equals((Vector3)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return ToString("F2"); }
        public string ToString(string format)
        {
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ")";
        }
    }

    // A rotation as a unit quaternion (x, y, z imaginary part, w real part).
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public float this[int index]
        {
            get { switch (index) { case 0: return x; case 1: return y; case 2: return z; case 3: return w; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
            set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; case 3: w = value; break; default: throw new IndexOutOfRangeException("Invalid Quaternion index!"); } }
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public void Set(float newX, float newY, float newZ, float newW) { x = newX; y = newY; z = newZ; w = newW; }

        public Quaternion normalized { get { return Normalize(this); } }
        public void Normalize() { this = Normalize(this); }
        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        // Angle in degrees between two rotations.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 0.999999f ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float sqr = Dot(q, q);
            if (sqr < Mathf.Epsilon) return q;
            return new Quaternion(-q.x / sqr, -q.y / sqr, -q.z / sqr, q.w / sqr);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f) return identity;
            float half = angle * Mathf.Deg2Rad * 0.5f;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        // Unity's Euler order: rotate about z, then x, then y (all about world axes).
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        // Angles in [0, 360) that Euler turns back into this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                float m12 = 2f * (q.y * q.z - q.w * q.x);
                float ex, ey, ez;
                if (Math.Abs(m12) < 0.999999f)
                {
                    ex = (float)Math.Asin(-m12);
                    ey = (float)Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
                    ez = (float)Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
                }
                else
                {
                    // Looking straight up or down: z folds into y.
                    ex = m12 < 0f ? Mathf.PI * 0.5f : -Mathf.PI * 0.5f;
                    ey = (float)Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
                    ez = 0f;
                }
                return new Vector3(WrapDegrees(ex * Mathf.Rad2Deg), WrapDegrees(ey * Mathf.Rad2Deg), WrapDegrees(ez * Mathf.Rad2Deg));
            }
            set { this = Euler(value); }
        }

        static float WrapDegrees(float a)
        {
            a = a % 360f + 0f;
            if (a < 0f) a += 360f;
            return a >= 360f ? 0f : a;
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward vector quietly gives identity here. Unity also returns identity but
            // logs "Look rotation viewing vector is zero".
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, f);
            r.Normalize();
            Vector3 u = Vector3.Cross(f, r);
            return FromAxes(r, u, f);
        }

        // Rotation whose local x, y, z axes are the given orthonormal vectors.
        static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
        {
            float trace = r.x + u.y + f.z;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            else if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            else if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
                q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
            }
            return Normalize(q);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 a = fromDirection.normalized, b = toDirection.normalized;
            if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f) return identity;
            float d = Vector3.Dot(a, b);
            if (d >= 1f - 1e-6f) return identity;
            if (d <= -1f + 1e-6f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, a);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            float wa, wb;
            if (dot > 0.9995f)
            {
                wa = 1f - t; wb = t;
            }
            else
            {
                double theta = Math.Acos(Math.Min(dot, 1f));
                double sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle == 0f ? to : SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
        }

        // Applies rhs first, then lhs.
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 t = 2f * Vector3.Cross(u, point);
            return point + rotation.w * t + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() { return ToString("F5"); }
        public string ToString(string format)
        {
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ", " + w.ToString(format, c) + ")";
        }
    }

    // RGBA colour with float channels, normally 0..1.
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public float this[int index]
        {
            get { switch (index) { case 0: return r; case 1: return g; case 2: return b; case 3: return a; default: throw new IndexOutOfRangeException("Invalid Color index!"); } }
            set { switch (index) { case 0: r = value; break; case 1: g = value; break; case 2: b = value; break; case 3: a = value; break; default: throw new IndexOutOfRangeException("Invalid Color index!"); } }
        }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color grey { get { return gray; } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color Lerp(Color a, Color b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
        public static Color operator *(Color a, float f) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
        public static Color operator *(float f, Color a) { return a * f; }
        public static Color operator /(Color a, float f) { return new Color(a.r / f, a.g / f, a.b / f, a.a / f); }
        public static bool operator ==(Color a, Color b)
        {
            float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }
        public static bool operator !=(Color a, Color b) { return !(a == b); }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        public override bool Equals(object other) { return other is Color && Equals((Color)other); }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString()
        {
            var c = System.Globalization.CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
        }
    }

    // RGBA colour with byte channels 0..255; converts to and from Color.
    [Serializable]
    public struct Color32 : IEquatable<Color32>
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

        public static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
        }

        public bool Equals(Color32 other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
        public override bool Equals(object other) { return other is Color32 && Equals((Color32)other); }
        public override int GetHashCode() { return (r << 24) | (g << 16) | (b << 8) | a; }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    // Global random numbers. Seeded from GAME_RANDOM_SEED when that is set (repeatable runs),
    // else from the clock as Unity does; InitState reseeds.
    public static class Random
    {
        static global::System.Random generator = new global::System.Random(DefaultSeed());

        static int DefaultSeed()
        {
            int seed;
            string text = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            if (!string.IsNullOrEmpty(text) && int.TryParse(text.Trim(), out seed)) return seed;
            return Environment.TickCount;
        }

        public static void InitState(int seed) { generator = new global::System.Random(seed); }

        // 0 to 1, both included.
        public static float value { get { return generator.Next(0, 0x1000001) / (float)0x1000000; } }

        // min to max, both included.
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        // min included, max excluded; min when they are equal. A reversed range gives (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + (int)(generator.NextDouble() * ((long)maxExclusive - minInclusive));
            if (maxExclusive < minInclusive) return minInclusive - (int)(generator.NextDouble() * ((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }

    // A half-line from origin along a unit direction.
    [Serializable]
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    // Infinite plane: points p with Dot(normal, p) + distance == 0.
    [Serializable]
    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }

        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }

        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(m_Normal, point) + m_Distance; }
        public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }
        public Vector3 ClosestPointOnPlane(Vector3 point) { return point - m_Normal * GetDistanceToPoint(point); }

        // True when the ray meets the plane ahead of its origin; enter is the distance along the ray
        // (0 when parallel, negative when the plane is behind).
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, m_Normal);
            float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }

        public override string ToString() { return "(normal:" + m_Normal + ", distance:" + m_Distance.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ")"; }
    }

    // One key of an AnimationCurve: value at time, with the slopes entering and leaving it.
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // Keys joined by cubic Hermite segments using their tangents (flat when 0, as new Keyframe(t, v)
    // gives); an infinite tangent holds the left key's value. Outside the keys the end values hold.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        // A copy of the keys sorted by time; setting sorts a copy in.
        public Keyframe[] keys
        {
            get { return (Keyframe[])Keys.Clone(); }
            set { m_Keys = value == null ? new Keyframe[0] : value.OrderBy(k => k.time).ToArray(); }
        }
        public int length { get { return Keys.Length; } }
        public Keyframe this[int index] { get { return Keys[index]; } }

        Keyframe[] Keys { get { if (m_Keys == null) m_Keys = new Keyframe[0]; return m_Keys; } }

        public int AddKey(Keyframe key)
        {
            var list = Keys.ToList();
            if (list.Any(k => k.time == key.time)) return -1;
            list.Add(key);
            keys = list.ToArray();
            return Array.FindIndex(m_Keys, k => k.time == key.time);
        }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }
    }
}

// Plain physics, rendering, audio and animation components.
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
                // Only the first touch of a pair raises a message, plus OnTriggerExit later. Unity
                // also sends OnCollisionStay, OnCollisionExit and OnTriggerStay, none of which are
                // produced here.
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

        /// <summary>
        /// Any name is accepted and remembered here. Unity sets only parameters defined in the
        /// controller and warns about any other name.
        /// </summary>
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        /// <summary>
        /// An unknown name quietly gives false here. Unity also logs a warning that the parameter
        /// does not exist.
        /// </summary>
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool value) && value; }
        /// <summary>A trigger stays set until reset (no controller here consumes it); GetBool reads it.</summary>
        public void SetTrigger(string name) { m_Bools[name] = true; }
        public void ResetTrigger(string name) { m_Bools[name] = false; }

        public void Play(string stateName, int layer = -1)
        {
            // A layer of -1 is filed under layer 0 here. In Unity, -1 means the first layer that
            // has a state of that name.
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
            // The stream flag is ignored and no sample data is kept. Only the counts that the
            // clip's length is derived from are stored.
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

        /// <summary>
        /// volumeScale is ignored, since nothing is mixed here; a one-shot only extends how long
        /// isPlaying stays true. Unity applies the scale to the one-shot's loudness.
        /// </summary>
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
                // The count is worked out from the emission window rather than simulated. With
                // rate 10, lifetime 1 and 0.25 s after Play, from = PlayTime and to = now, so it
                // gives ceil(0.25 × 10) = 3. Unity reports the particles actually alive, which
                // need not match.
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
