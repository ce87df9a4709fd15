// Stand-in for the Unity engine (UnityEngine): Mesh (geometry arrays, bounds) and MeshFilter.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		int[] m_Triangles = new int[0];
		Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];

		public Bounds bounds { get; set; }
		/// <summary>
		/// Setting vertices here also recalculates bounds; Unity recalculates them by itself only
		/// when triangles are assigned.
		/// </summary>
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])m_UV2.Clone(); set => m_UV2 = (Vector2[])value.Clone(); }

		public void RecalculateBounds() {
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (var v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}


		internal Mesh Copy() {
			return new Mesh { name = name + " Instance", m_Vertices = m_Vertices, m_Triangles = m_Triangles,
				m_UV = m_UV, m_UV2 = m_UV2, bounds = bounds };
		}
	}

	public class MeshFilter : Component {
		[SerializeField] Mesh m_Mesh;
		Mesh own;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		public Mesh mesh {
			get {
				if (m_Mesh == null) m_Mesh = own = new Mesh();
				else if (m_Mesh != own) m_Mesh = own = m_Mesh.Copy();
				return m_Mesh;
			}
			set { m_Mesh = own = value; }
		}
	}
}
