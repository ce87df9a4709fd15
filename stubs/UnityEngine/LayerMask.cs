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

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
		public static int GetMask(params string[] layerNames) {
			int m = 0;
			foreach (string n in layerNames) {
				int l = NameToLayer(n);
				if (l != -1) m |= 1 << l;
			}
			return m;
		}
	}
}
