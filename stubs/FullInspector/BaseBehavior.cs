// Stand-in for FullInspector: BaseBehavior<TSerializer>, a MonoBehaviour base serialized with TSerializer.
using UnityEngine;

namespace FullInspector {
	public abstract class BaseBehavior<TSerializer> : MonoBehaviour {
	}
}
