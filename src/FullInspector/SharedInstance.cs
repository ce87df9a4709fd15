using FullInspector.Serializers.FullSerializer;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A behavior that can be accessed in a static singleton manner. The object can be placed
    /// around a project (such as in game or editor scenes), and then internal code can access
    /// the same object with stable reference.
    /// </summary>
    /// <typeparam name="T">Instance type</typeparam>
    public abstract class SharedInstance<T> : SharedInstance<T, FullSerializerSerializer> {
    }
}
