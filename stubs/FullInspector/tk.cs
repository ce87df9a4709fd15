// Stand-in for FullInspector: tk<T, TContext>, the base of the control sets for a type and context.
namespace FullInspector {
	public class tk<T, TContext> {
	}
}
