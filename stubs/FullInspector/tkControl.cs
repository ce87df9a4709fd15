// Stand-in for FullInspector: tkControl<T, TContext>, a control whose public calls forward to DoEdit/DoGetHeight.
using UnityEngine;

namespace FullInspector {
	public abstract class tkControl<T, TContext> : tkIControl {
		public int Id { get; private set; }

		public void InitializeId(ref int nextId) {
			Id = nextId++;
		}

		public virtual bool ShouldShow(T obj, TContext context, fiGraphMetadata metadata) {
			return true;
		}

		public T Edit(Rect rect, T obj, TContext context, fiGraphMetadata metadata) {
			return DoEdit(rect, obj, context, metadata);
		}

		public float GetHeight(T obj, TContext context, fiGraphMetadata metadata) {
			return DoGetHeight(obj, context, metadata);
		}

		protected abstract T DoEdit(Rect rect, T obj, TContext context, fiGraphMetadata metadata);

		protected abstract float DoGetHeight(T obj, TContext context, fiGraphMetadata metadata);
	}
}
