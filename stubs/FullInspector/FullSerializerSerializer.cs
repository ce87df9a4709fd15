// Stand-in for FullInspector: FullSerializerSerializer, the serializer type argument of the Base* classes.
namespace FullInspector {
	public class FullSerializerSerializer {
	}
}
