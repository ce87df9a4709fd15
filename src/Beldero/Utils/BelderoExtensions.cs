using System.Collections.Generic;
using UnityEngine;

// Small extensions: color alpha, bounds as a rect, dictionary lookup with a default.
namespace Beldero.Utils
{
	public static class BelderoExtensions
	{
		public static Color SetA(this Color color, float a)
		{
			color.a = a;
			return color;
		}

		public static Rect ToRect(this Bounds bounds)
		{
			return new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
		}

		public static V Get<K, V>(this Dictionary<K, V> dict, K key, V defValue)
		{
			V value;
			return dict.TryGetValue(key, out value) ? value : defValue;
		}
	}
}
