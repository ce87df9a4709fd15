/*
 * Binds foldout metadata to its serializer through the persistent editor-storage provider.
 */
using UnityEngine;

namespace FullInspector.Internal {
    public class tkFoldoutMetadataProvider :
        fiPersistentEditorStorageMetadataProvider<tkFoldoutMetadata, tkFoldoutGraphMetadataSerializer> {
    }
}
