// Stand-in for FullInspector: fiBaseStorageComponent<T>, the component base that stores editor data of type T.
using UnityEngine;

namespace FullInspector.Internal {
	public class fiBaseStorageComponent<T> : MonoBehaviour {
	}
}
