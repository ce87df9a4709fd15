using UnityEngine;

namespace FullInspector
{
	/// <summary>
	/// A style that can be applied to a control and removed from it again.
	/// </summary>
	public abstract class tkStyle<T,TContext>
	{
		/// <summary>
		/// Applies the style.
		/// </summary>
		public abstract void Activate(T obj, TContext context);

		/// <summary>
		/// Removes the style.
		/// </summary>
		public abstract void Deactivate(T obj, TContext context);
	}
}
