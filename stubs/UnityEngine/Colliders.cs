// Stand-in for the Unity engine (UnityEngine): 3D and 2D colliders with bounds and point tests (no physics simulation).
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
		internal virtual Bounds LocalBounds() { return new Bounds(); }
		public Bounds bounds { get { return Renderer.ToWorld(transform, LocalBounds()); } }

		internal virtual bool EngineHitTest(Vector3 worldPoint) {
			// The engine's hit test compares only the x and y of the point with the world bounds
			// and ignores z. A disabled collider never reports a hit.
			var b = bounds;
			return enabled && worldPoint.x >= b.min.x && worldPoint.x <= b.max.x && worldPoint.y >= b.min.y && worldPoint.y <= b.max.y;
		}
	}

	public class BoxCollider : Collider {
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		bool fitted;

		// As Unity does when the collider is added, the box first takes the bounds of the object's mesh.
		void Fit() {
			if (fitted) return;
			fitted = true;
			var mf = GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null) { m_Center = mf.sharedMesh.bounds.center; m_Size = mf.sharedMesh.bounds.size; }
		}

		public Vector3 center { get { Fit(); return m_Center; } set { fitted = true; m_Center = value; } }
		public Vector3 size { get { Fit(); return m_Size; } set { fitted = true; m_Size = value; } }
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class CapsuleCollider : Collider {
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 1f;
		[SerializeField] int m_Direction = 1;
		public Vector3 center { get => m_Center; set => m_Center = value; }
		public float radius { get => m_Radius; set => m_Radius = value; }
		public float height { get => m_Height; set => m_Height = value; }
		public int direction { get => m_Direction; set => m_Direction = value; }

		internal override Bounds LocalBounds() {
			var s = Vector3.one * m_Radius * 2f;
			s[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
			return new Bounds(m_Center, s);
		}
	}

	public class Collider2D : Behaviour {
		[SerializeField] Vector2 m_Offset;
		public Vector2 offset { get => m_Offset; set => m_Offset = value; }
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Offset), Vector3.zero); } }
		internal virtual bool Contains(Vector2 local) { return false; }

		public bool OverlapPoint(Vector2 point) {
			if (!enabled) return false;
			Vector2 local = transform.InverseTransformPoint(point);
			return Contains(local - m_Offset);
		}

		internal virtual bool EngineHitTest(Vector3 worldPoint) { return enabled && OverlapPoint(worldPoint); }
	}

	public class CircleCollider2D : Collider2D {
		[SerializeField] float m_Radius = 0.5f;
		public float radius { get => m_Radius; set => m_Radius = value; }
		float Scale() { var s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }

		internal override bool Contains(Vector2 p) {
			Vector2 world = transform.TransformPoint(p + offset), c = transform.TransformPoint(offset);
			return (world - c).magnitude <= m_Radius * Scale();
		}

		public override Bounds bounds {
			get { float d = 2f * m_Radius * Scale(); return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, 0f)); }
		}
	}

	public class PolygonCollider2D : Collider2D {
		[SerializeField] List<Vector2[]> m_Paths = new List<Vector2[]>();

		public Vector2[] points {
			get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
			set { if (m_Paths.Count == 0) m_Paths.Add(null); m_Paths[0] = (Vector2[])value.Clone(); }
		}

		// Even-odd rule over all paths.
		internal override bool Contains(Vector2 p) {
			bool inside = false;
			foreach (var path in m_Paths)
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
					if ((path[i].y > p.y) != (path[j].y > p.y) &&
						p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
						inside = !inside;
			return inside;
		}

		public override Bounds bounds {
			get {
				Bounds b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
				bool first = true;
				foreach (var path in m_Paths)
					foreach (var pt in path) {
						var w = transform.TransformPoint(pt + offset);
						if (first) { b = new Bounds(w, Vector3.zero); first = false; } else b.Encapsulate(w);
					}
				return b;
			}
		}
	}
}
