// Stand-in for FullInspector: FullSerializerMetadata, the provider type naming Full Serializer.
namespace FullInspector.Serializers.FullSerializer {
	public class FullSerializerMetadata {
	}
}
