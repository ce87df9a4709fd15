/*
 * Stores whether the target's Animation is playing any clip into result, when result is bound,
 * then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip(".")]
    public class ELTELIO_is_Playing_Animation : ComponentAction<Animation>
    {
        [RequiredField]
        [CheckForComponent(typeof(Animation))]
        public FsmOwnerDefault gameObject;
        public FsmBool result;



        public override void Reset()
        {
            gameObject = null;
            result = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // This return skips Finish, so the action stays active in its state.
            if (!UpdateCache(go))
            {
                return;
            }

            if (!result.IsNone)
                result.Value = animation.isPlaying;
            Finish();
        }
    }
}
