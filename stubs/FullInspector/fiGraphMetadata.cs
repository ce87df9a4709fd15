// Stand-in for FullInspector: fiGraphMetadata, the per-object editor metadata handed to controls.
namespace FullInspector {
	public class fiGraphMetadata {
	}
}
