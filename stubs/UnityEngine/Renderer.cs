// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, LineRenderer); state only.
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		MaterialPropertyBlock block = new MaterialPropertyBlock();

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }

		public Material sharedMaterial {
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		Material Own(int i) {
			var m = m_Materials[i];
			if (m == null || m.owner == this) return m;
			var copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.owner = this;
			return m_Materials[i] = copy;
		}

		public Material material {
			get { return m_Materials.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; if (value != null) value.owner = this; }
		}


		/// <summary>
		/// A null block throws here when its props are read, while Unity takes null as clearing the
		/// renderer's overrides.
		/// </summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new MaterialPropertyBlock(); block.CopyFrom(properties); }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(block); }

		public virtual Bounds bounds {
			get {
				var mf = GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null) return ToWorld(transform, mf.sharedMesh.bounds);
				var tm = GetComponent<TextMesh>();
				if (tm != null) return ToWorld(transform, tm.LocalBounds());
				return new Bounds(transform.position, Vector3.zero);
			}
		}

		internal static Bounds ToWorld(Transform t, Bounds local) {
			Vector3 c = local.center, e = local.extents;
			var b = new Bounds(t.TransformPoint(c - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) != 0 ? -e.x : e.x, (i & 2) != 0 ? -e.y : e.y, (i & 4) != 0 ? -e.z : e.z)));
			return b;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer {
		[SerializeField] Bounds m_AABB;
		bool hasLocalBounds;
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds {
			get { return hasLocalBounds ? m_AABB : sharedMesh != null ? sharedMesh.bounds : new Bounds(); }
			set { m_AABB = value; hasLocalBounds = true; }
		}
		public override Bounds bounds { get { return ToWorld(transform, localBounds); } }
	}

	public class LineRenderer : Renderer {
		[SerializeField] List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
		[SerializeField] bool m_UseWorldSpace = true;
		public bool useWorldSpace { get => m_UseWorldSpace; set => m_UseWorldSpace = value; }

		public int positionCount {
			get { return m_Positions.Count; }
			set {
				if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
			}
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Count) m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }

		public override Bounds bounds {
			get {
				if (m_Positions.Count == 0) return new Bounds(transform.position, Vector3.zero);
				var b = new Bounds(World(0), Vector3.zero);
				for (int i = 1; i < m_Positions.Count; i++) b.Encapsulate(World(i));
				return b;
			}
		}
		Vector3 World(int i) { return useWorldSpace ? m_Positions[i] : transform.TransformPoint(m_Positions[i]); }
	}
}
