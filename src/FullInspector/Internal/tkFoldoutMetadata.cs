/*
 * Per-node foldout state; only collapsed entries report themselves as needing to be serialized.
 */
using System;

namespace FullInspector.Internal {
    [Serializable]
    public class tkFoldoutMetadata : IGraphMetadataItemPersistent {
        public bool IsExpanded;

        bool IGraphMetadataItemPersistent.ShouldSerialize() {
            return !IsExpanded;
        }
    }
}
