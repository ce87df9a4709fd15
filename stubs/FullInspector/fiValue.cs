// Stand-in for FullInspector: fiValue<T>, a serializable wrapper holding one Value.
using System;

namespace FullInspector {
	[Serializable]
	public abstract class fiValue<T> {
		public T Value;
	}
}
