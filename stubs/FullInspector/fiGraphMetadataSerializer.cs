// Stand-in for FullInspector: fiGraphMetadataSerializer<T>, the serializer base for persistent metadata items.
using System;

namespace FullInspector.Internal {
	[Serializable]
	public class fiGraphMetadataSerializer<TPersistentData> where TPersistentData : IGraphMetadataItemPersistent {
	}
}
