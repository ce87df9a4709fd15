/*
 * Graph metadata serializer specialized to foldout items, adding no members.
 */
using System;

namespace FullInspector.Internal {
    [Serializable]
    public class tkFoldoutGraphMetadataSerializer :
        fiGraphMetadataSerializer<tkFoldoutMetadata> {
    }
}
