// Stand-in for FullInspector: BaseScriptableObject<TSerializer>, a ScriptableObject base serialized with TSerializer.
using UnityEngine;

namespace FullInspector {
	public abstract class BaseScriptableObject<TSerializer> : ScriptableObject {
	}
}
