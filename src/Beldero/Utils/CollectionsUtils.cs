using System;
using System.Collections.Generic;

// Helpers over collections.
namespace Beldero.Utils
{
	public static class CollectionsUtils
	{
		// Index of key in the sorted list, or the bitwise complement of its insertion point.
		public static int BinarySearch<T, K>(List<T> list, K key, Func<K, T, int> compare)
		{
			int lo = 0, hi = list.Count - 1;
			while (lo <= hi) {
				var mid = lo + (hi - lo) / 2;
				var c = compare(key, list[mid]);
				if (c == 0) return mid;
				if (c < 0) hi = mid - 1;
				else lo = mid + 1;
			}
			return ~lo;
		}
	}
}
