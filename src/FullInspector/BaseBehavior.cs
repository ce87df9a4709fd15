using FullInspector.Serializers.FullSerializer;

namespace FullInspector {
    /// <summary>
    /// Base type for any behaviors. Behaviors need to be serialized in prefabs and in scenes,
    /// and can be thought of as subsystems that are tied in with Unity's event system. This
    /// is in contrast to a BaseObject which isn't directly tied in with Unity's events.
    /// </summary>
    public abstract class BaseBehavior : BaseBehavior<FullSerializerSerializer> {
    }
}
