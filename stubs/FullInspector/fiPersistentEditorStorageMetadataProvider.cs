// Stand-in for FullInspector: fiPersistentEditorStorageMetadataProvider<TItem, TStorage>, pairing an item with its serializer.
namespace FullInspector.Internal {
	public class fiPersistentEditorStorageMetadataProvider<TItem, TStorage>
		where TItem : IGraphMetadataItemPersistent
		where TStorage : fiGraphMetadataSerializer<TItem> {
	}
}
