/*
 * Wraps a control written for TFrom and TContextFrom so it can stand where a TTo and TContextTo
 * control is expected. Each call casts the object and context to the wrapped control's types and
 * forwards to it; Edit also casts its result back.
 */
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Attempts to convert from 
    /// </summary>
    public class tkTypeProxy<TFrom, TContextFrom, TTo, TContextTo> : tkControl<TTo, TContextTo> {
        private tkControl<TFrom, TContextFrom> _control;

        public tkTypeProxy(tkControl<TFrom, TContextFrom> control) {
            _control = control;
        }

        /// <summary>
        /// Converts through object, so a value whose runtime type doesn't match throws
        /// InvalidCastException.
        /// </summary>
        private static T Cast<T>(object val) {
            return (T)val;
        }

        public override bool ShouldShow(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.ShouldShow(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }

        protected override TTo DoEdit(Rect rect, TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return Cast<TTo>(_control.Edit(rect, Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata));
        }

        protected override float DoGetHeight(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.GetHeight(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }
    }
}
