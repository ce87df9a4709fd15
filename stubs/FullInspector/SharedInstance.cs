// Stand-in for FullInspector: SharedInstance<T, TSerializer>, the behavior base of the shared-instance singletons.
namespace FullInspector {
	public abstract class SharedInstance<T, TSerializer> : BaseBehavior<TSerializer> {
	}
}
