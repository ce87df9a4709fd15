/*
 * Names FullSerializerMetadata as both the default serializer provider and the sole loaded
 * provider; the list is a new array on every read.
 */
using System;
using FullInspector.Serializers.FullSerializer;

namespace FullInspector.Internal {
    public class fiLoadedSerializers : fiILoadedSerializers {
        public Type DefaultSerializerProvider {
            get { return typeof(FullSerializerMetadata); }
        }

        public Type[] AllLoadedSerializerProviders {
            get {
                return new[] {
                    typeof(FullSerializerMetadata)
                };
            }
        }
    }
}
