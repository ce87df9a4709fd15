// Stand-in for FullInspector: tkContextLabelRequest, a context that carries a label.
namespace FullInspector {
	public interface tkContextLabelRequest { }
}
