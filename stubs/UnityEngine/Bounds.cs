// Stand-in for the Unity engine (UnityEngine): Bounds (axis-aligned box) and Ray.
using System;

namespace UnityEngine {
	[Serializable]
	public struct Bounds : IEquatable<Bounds> {
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Extent;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extent = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extent * 2f; } set { m_Extent = value * 0.5f; } }
		public Vector3 extents { get { return m_Extent; } set { m_Extent = value; } }
		public Vector3 min { get { return m_Center - m_Extent; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extent; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { m_Extent = (max - min) * 0.5f; m_Center = min + m_Extent; }
		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public bool Equals(Bounds other) { return m_Center.Equals(other.m_Center) && m_Extent.Equals(other.m_Extent); }
		public override bool Equals(object other) { return other is Bounds b && Equals(b); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extent.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extent; }
	}

	public struct Ray {
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}
}
