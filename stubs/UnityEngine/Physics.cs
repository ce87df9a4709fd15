// Stand-in for the Unity engine (UnityEngine): Physics.Raycast and Physics2D.OverlapPoint on top of the colliders' point tests (no simulation), RaycastHit.
namespace UnityEngine {
	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = default(RaycastHit);
			bool found = false;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (var go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.m_Components) {
					if (!(c is Collider col)) continue;
					// The ray is tested only where it crosses the plane at the collider's z, and a
					// ray with no z direction counts as hitting at distance 0; Unity intersects
					// the collider's real shape.
					float t = d.z != 0f ? (c.transform.position.z - o.z) / d.z : 0f;
					if (t < 0f || t > maxDistance || (found && t >= hitInfo.distance)) continue;
					var p = o + d * t;
					if (!col.EngineHitTest(p)) continue;
					hitInfo = new RaycastHit { collider = col, point = p, distance = t };
					found = true;
				}
			}
			return found;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, -1); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) {
			Collider2D best = null;
			float bestZ = float.MaxValue;
			foreach (var go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.m_Components)
					if (c is Collider2D c2 && c2.EngineHitTest(new Vector3(point.x, point.y, c.transform.position.z)) && c.transform.position.z < bestZ) { best = c2; bestZ = c.transform.position.z; }
			}
			return best;
		}
	}
}
