// Stand-in for FullInspector: BaseObject, the base of plain serialized classes shown in the inspector.
using System;

namespace FullInspector {
	[Serializable]
	public abstract class BaseObject {
	}
}
