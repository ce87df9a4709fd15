using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A simple context that just requests a label
    /// </summary>
    public class tkDefaultContext : tkContextLabelRequest {
        /// <summary>
        /// Stays null until set.
        /// </summary>
        public GUIContent Label { get; set; }
    }

    /// <summary>
    /// A simple control with a label
    /// </summary>
    public class tk<T> : tk<T, tkDefaultContext> {
    }
}
