using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Renders a control and handles ID generation.
    /// </summary>
    public class tkControlEditor {
        /// <summary>
        /// Debug the ID numbers
        /// </summary>
        public bool Debug;

        public tkIControl Control;

        /// <summary>
        /// Context to use. If null, will use a default context
        /// </summary>
        public object Context;

        /// <summary>
        /// Debug output is off by default.
        /// </summary>
        public tkControlEditor(tkIControl control)
            : this(false, control) {
        }

        public tkControlEditor(bool debug, tkIControl control) {
            Debug = debug;
            Control = control;

            // The control assigns IDs from zero, advancing the counter through ref.
            int id = 0;
            control.InitializeId(ref id);
        }
    }
}
