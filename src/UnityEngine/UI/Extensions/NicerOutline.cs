/*
 * Draws an outline around a UI graphic by copying its mesh eight times in the effect color, offset
 * toward the four diagonals and the four axis directions. ModifyMesh reads the vertex stream, runs
 * ApplyShadow once per direction, and writes the enlarged stream back, so the graphic is drawn
 * over its outline copies. The property setters mark the vertices dirty so that the mesh is
 * rebuilt with the new settings.
 */
namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);

		[SerializeField]
		private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
				// Each axis is clamped to the range -600 to 600, so (700, -800) becomes (600,
				// -600). An unchanged value returns before the mesh is marked dirty.
				if (value.x > 600)
					value.x = 600f;
				if (value.x < -600)
					value.x = -600f;
				if (value.y > 600)
					value.y = 600f;
				if (value.y < -600)
					value.y = -600f;
				
    			if (m_EffectDistance == value)
                    return;

                m_EffectDistance = value;

                if (graphic != null)
					graphic.SetVerticesDirty();
            }
        }

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set
			{
	            m_UseGraphicAlpha = value;
	            if (graphic != null)
	                graphic.SetVerticesDirty();
			}
		}

	    /// <summary>
	    /// Appends a shadow based on graphic edges
	    /// </summary>
	    /// <param name="verts">Verts to generate shadow from.</param>
	    /// <param name="color">shadow color.</param>
	    /// <param name="start">start shadow vertex.</param>
	    /// <param name="end">End of shadow vertex</param>
	    /// <param name="x">Horizontal shadow offset.</param>
	    /// <param name="y">Vertical shadow offset.</param>
	    protected void ApplyShadowZeroAlloc(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			// Capacity fix - there's some Unity issue with UIVertex[] (not List) and .Add(),
			// so this is the workaround.
			UIVertex vt;
			// Reserves room for twice the current count, which is enough for a pass that starts at
			// 0 to append one copy of every vertex.
			var neededCpacity = verts.Count * 2;
			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;

			for (int i = start; i < end; ++i)
			{
				// The untouched copy is appended first, and then the vertex in place takes the
				// offset and the shadow color. The range start..end thus becomes shadow, while the
				// appended copies keep the original vertices for the next pass.
				vt = verts[i];
				verts.Add(vt);
				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				var newColor = color;
				if (m_UseGraphicAlpha)
					newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				vt.color = newColor;
				verts[i] = vt;
			}
		}
	 
	    /// <summary>
	    /// Applies the shadow.
	    /// </summary>
	    /// <param name="verts">Verticies.</param>
	    /// <param name="color">New Shadow.</param>
	    /// <param name="start">Start of shadow verts.</param>
	    /// <param name="end">End shadow verts.</param>
	    /// <param name="x">graphics x.</param>
	    /// <param name="y">graphic y.</param>
	    protected void ApplyShadow(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			var neededCpacity = verts.Count * 2;
			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;
			ApplyShadowZeroAlloc(verts, color, start, end, x, y);
		}
	    /// <summary>
	    /// Modifies the mesh.
	    /// </summary>
	    /// <param name="vh">Graphic.</param>
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;

			var verts = new System.Collections.Generic.List<UIVertex>();
			vh.GetUIVertexStream(verts);

			var text = GetComponent<Text>();
			var scaleFactor = 1f;
			// Best-fit text scales the outline by the font size actually used divided by one less
			// than the maximum size. For example, size 20 used with maximum 41 gives 0.5, so a
			// distance of (1, -1) becomes (0.5, -0.5).
			if(text && text.resizeTextForBestFit)
				scaleFactor = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);

			var x = effectDistance.x * scaleFactor;
			var y = effectDistance.y * scaleFactor;

			var start = 0;
			var end = verts.Count;
			// Each pass works on the copies appended by the pass before it: the first turns
			// vertices 0..N into shadow, the next turns N..2N into shadow, and so on. After eight
			// passes there are 9N vertices, and the last N unshifted vertices are drawn on top.
			ApplyShadow(verts, effectColor, start, verts.Count, x, y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, -y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);

            vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
