// Stand-in for FullInspector: IGraphMetadataItemPersistent, a metadata item that says whether it is saved.
namespace FullInspector {
	public interface IGraphMetadataItemPersistent {
		bool ShouldSerialize();
	}
}
