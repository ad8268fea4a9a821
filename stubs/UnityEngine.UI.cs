// Stand-in for Unity's uGUI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): UI components and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One vertex of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;

        public static readonly UIVertex simpleVert = new UIVertex
        {
            position = new Vector3(0f, 0f, 0f),
            normal = new Vector3(0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255),
            uv0 = new Vector2(0f, 0f)
        };
    }

    /// <summary>Text layout results of a Text's last rebuild.</summary>
    public class TextGenerator
    {
        /// <summary>The font size the last rebuild used (the fitted size when best fit is on).</summary>
        public int fontSizeUsedForBestFit { get; internal set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A list of listeners called in the order they were added.</summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] private List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        /// <summary>True when the component is enabled and its object active in the hierarchy.</summary>
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    /// <summary>Builds a UI mesh: vertices plus triangle indices.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Vertices.Count; } }
        public int currentIndexCount { get { return m_Indices.Count; } }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Vertices.Add(v);
        }

        public void AddVert(UIVertex v) { m_Vertices.Add(v); }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Appends vertices taken three by three as triangles.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
        }

        /// <summary>Fills stream with one vertex per index: the triangles as a flat list.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in m_Indices) stream.Add(m_Vertices[index]);
        }

        public void Dispose() { Clear(); }
    }

    /// <summary>
    /// A UI element drawn as a mesh. Every change rebuilds the mesh at once: the element's quad
    /// from its RectTransform rect and color, then each enabled mesh effect on the object.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        private readonly List<UIVertex> m_Mesh = new List<UIVertex>();

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Host side: the triangles of the last rebuild, three vertices each.</summary>
        public IList<UIVertex> MeshVertices { get { return m_Mesh.AsReadOnly(); } }

        public virtual void SetAllDirty() { SetVerticesDirty(); }

        public virtual void SetVerticesDirty()
        {
            if (IsActive()) UpdateGeometry();
        }

        protected virtual void UpdateGeometry()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                if (effect.enabled) effect.ModifyMesh(vh);
            vh.GetUIVertexStream(m_Mesh);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, color);
        }

        /// <summary>Size of the element's rect: its anchors' share of the parent rect plus sizeDelta; a root one covers the screen.</summary>
        protected Vector2 RectSize()
        {
            return rectTransform != null ? SizeOf(rectTransform) : Vector2.zero;
        }

        static Vector2 SizeOf(RectTransform rt)
        {
            RectTransform parent = rt.parent as RectTransform;
            if (parent == null) return new Vector2(Screen.width, Screen.height);
            Vector2 p = SizeOf(parent);
            return new Vector2(p.x * (rt.anchorMax.x - rt.anchorMin.x) + rt.sizeDelta.x,
                               p.y * (rt.anchorMax.y - rt.anchorMin.y) + rt.sizeDelta.y);
        }

        // The element's rect in its own space (pivot at the origin) as two triangles.
        protected void AddQuad(VertexHelper vh, Color32 c)
        {
            Vector2 size = RectSize();
            Vector2 pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f);
            float xMin = -pivot.x * size.x, yMin = -pivot.y * size.y, xMax = xMin + size.x, yMax = yMin + size.y;
            int i = vh.currentVertCount;
            vh.AddVert(new Vector3(xMin, yMin, 0f), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(xMin, yMax, 0f), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(xMax, yMax, 0f), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(xMax, yMin, 0f), c, new Vector2(1f, 0f));
            vh.AddTriangle(i, i + 1, i + 2);
            vh.AddTriangle(i + 2, i + 3, i);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            m_Mesh.Clear();
            base.OnDisable();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        private readonly TextGenerator m_Generator = new TextGenerator();

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                if (m_Text == value) return;
                m_Text = value;
                SetVerticesDirty();
            }
        }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; SetVerticesDirty(); } }
        public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; SetVerticesDirty(); } }
        public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; SetVerticesDirty(); } }
        public TextGenerator cachedTextGenerator { get { return m_Generator; } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            m_Generator.fontSizeUsedForBestFit = m_BestFit ? FitSize(RectSize()) : m_FontSize;
            if (m_Text.Length > 0) AddQuad(vh, color);
        }

        // Largest size from max down to min whose wrapped lines fit the rect (glyphs about half as
        // wide as the size, lines 1.15 times the size apart).
        int FitSize(Vector2 r)
        {
            for (int size = m_MaxSize; size > m_MinSize; size--)
            {
                int lines = 0;
                foreach (string paragraph in m_Text.Split('\n'))
                    lines += Math.Max(1, Mathf.CeilToInt(paragraph.Length * 0.5f * size / Mathf.Max(r.x, 1f)));
                if (lines * 1.15f * size <= r.y) return size;
            }
            return m_MinSize;
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
            }
        }
    }

    /// <summary>Changes the mesh of the Graphic on the same object at each of its rebuilds.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>The Graphic that shows the state; the object's own Graphic when none was set.</summary>
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { m_TargetGraphic = value; } }

        /// <summary>interactable, and no enabled CanvasGroup above (or on) it turns interaction off.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && !ParentGroups().Any(g => !g.interactable);
        }

        protected IEnumerable<CanvasGroup> ParentGroups()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled) yield return group;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>Host side: whether a player could click it now (active, interactable, reached by pointer rays).</summary>
        public bool IsPressable()
        {
            return IsActive() && IsInteractable() && !ParentGroups().Any(g => !g.blocksRaycasts);
        }

        /// <summary>
        /// Host side: a click on the button; onClick runs only when it is pressable. As the event
        /// system does, an exception from a listener is logged and ends this click only.
        /// </summary>
        public void Press()
        {
            if (!IsPressable()) return;
            try { m_OnClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
