// Stand-in for FullInspector: tkIControl, a control that takes its ids from a running counter.
namespace FullInspector {
	public interface tkIControl {
		void InitializeId(ref int nextId);
	}
}
