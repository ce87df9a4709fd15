// Stand-in for the Unity engine (UnityEngine): LayerMask, a bit mask of the 32 layers.
using System;

namespace UnityEngine {
	[Serializable]
	public struct LayerMask {
		[SerializeField] int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
	}
}
