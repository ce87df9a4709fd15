/*
 * Reads whether the target is active, stores the result in IsActive when that variable is bound,
 * and sends Active or Disable. inHierarchy selects activeInHierarchy over activeSelf. The target
 * is resolved once in OnEnter, and with everyframe the same object is rechecked in every OnUpdate,
 * so the event is sent again each frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("")]
    public class ELTELIO_is_Active : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject")]
        public FsmOwnerDefault gameObject;

        public bool inHierarchy;
        [UIHint(UIHint.Variable)]
        [Tooltip("bool for store result")]
        public FsmBool IsActive;

        
		public FsmEvent Active;
		public FsmEvent Disable;

        public bool everyframe;

        GameObject go;


        public override void Reset()
        {
            Active = null;
            Disable = null;
            IsActive = null;
            gameObject = null;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);

            DO();

            if (!everyframe)
                Finish();
        }

        public override void OnUpdate() { DO(); }

        void DO()
        {
            // A null or destroyed target stores nothing and sends no event.
            if (go)
            {
                bool active = false;
                // An active object under an inactive parent reads true from activeSelf and false
                // from activeInHierarchy.
                if (!inHierarchy)
                {
                    active = go.activeSelf;
                    if (!IsActive.IsNone)
                        IsActive.Value = go.activeSelf;
                }
                else
                {
                    active = go.activeInHierarchy;
                    if (!IsActive.IsNone)
                        IsActive.Value = go.activeInHierarchy;
                }

                if (active)
                {
                    Fsm.Event(Active);
                }
                else
                {
                    Fsm.Event(Disable);
                }
            }
        }
    }
}
