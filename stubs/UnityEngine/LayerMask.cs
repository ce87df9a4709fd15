// Stand-in for the Unity engine (UnityEngine): LayerMask, a bit mask of the 32 layers (built-in layer names).
using System;

namespace UnityEngine {
	[Serializable]
	public struct LayerMask {
		[SerializeField] int m_Mask;

		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
	}
}
