/*
 * Storage component for foldout metadata, kept out of the Add Component menu.
 */
using UnityEngine;

namespace FullInspector.Internal {
    [AddComponentMenu("")] // hide in inspector
    public class tkFoldoutMetadataStorageComponent :
        fiBaseStorageComponent<tkFoldoutGraphMetadataSerializer> {
    }
}
