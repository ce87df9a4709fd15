// Stand-in for FullInspector: tkContextLabelRequest, a context that carries a label.
using UnityEngine;

namespace FullInspector {
	public interface tkContextLabelRequest {
		GUIContent Label { get; }
	}
}
