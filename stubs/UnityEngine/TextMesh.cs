// Stand-in for the Unity engine (UnityEngine): TextMesh (text state, estimated extent) with TextAnchor, TextAlignment and FontStyle.
namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component {
		[SerializeField] string m_Text = "";
		[SerializeField] float m_OffsetZ;
		[SerializeField] float m_CharacterSize = 1f;
		[SerializeField] float m_LineSpacing = 1f;
		[SerializeField] TextAnchor m_Anchor;
		[SerializeField] TextAlignment m_Alignment;
		[SerializeField] float m_TabSize = 4f;
		[SerializeField] int m_FontSize;
		[SerializeField] FontStyle m_FontStyle;
		[SerializeField] bool m_RichText = true;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Font m_Font;

		/// <summary>
		/// In this stub setting text only stores the string and no mesh is rebuilt, unlike Unity,
		/// which regenerates the text mesh.
		/// </summary>
		public string text { get => m_Text; set => m_Text = value; }
		public Font font { get => m_Font; set => m_Font = value; }
		public float offsetZ { get => m_OffsetZ; set => m_OffsetZ = value; }
		public float characterSize { get => m_CharacterSize; set => m_CharacterSize = value; }
		public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
		public TextAnchor anchor { get => m_Anchor; set => m_Anchor = value; }
		public TextAlignment alignment { get => m_Alignment; set => m_Alignment = value; }
		public float tabSize { get => m_TabSize; set => m_TabSize = value; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
		public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
		public bool richText { get => m_RichText; set => m_RichText = value; }
		public Color color { get => m_Color; set => m_Color = value; }

		// Estimate: a line is characterSize * fontSize / 10 units high (size 13 when 0), a glyph half as wide.
		internal Bounds LocalBounds() {
			if (string.IsNullOrEmpty(m_Text)) return new Bounds();
			var lines = m_Text.Split('\n');
			int longest = 0;
			foreach (var l in lines) longest = Mathf.Max(longest, l.Length);
			float unit = m_CharacterSize * (m_FontSize > 0 ? m_FontSize : 13) * 0.1f;
			float w = longest * unit * 0.5f, h = lines.Length * unit * m_LineSpacing;
			int col = (int)m_Anchor % 3, row = (int)m_Anchor / 3;
			return new Bounds(new Vector3(w * (0.5f - 0.5f * col), -h * (0.5f - 0.5f * row), 0f), new Vector3(w, h, 0f));
		}
	}
}
