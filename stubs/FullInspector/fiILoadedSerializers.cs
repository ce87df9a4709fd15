// Stand-in for FullInspector: fiILoadedSerializers, the list of serializer providers and the default one.
using System;

namespace FullInspector.Internal {
	public interface fiILoadedSerializers {
		Type DefaultSerializerProvider { get; }
		Type[] AllLoadedSerializerProviders { get; }
	}
}
