using FullInspector.Serializers.FullSerializer;

namespace FullInspector {
    /// <summary>
    /// A base scriptable object modernized for our ways
    /// </summary>
    public abstract class BaseScriptableObject : BaseScriptableObject<FullSerializerSerializer> {
    }
}
