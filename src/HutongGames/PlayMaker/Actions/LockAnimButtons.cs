/*
 * Sets the shared ButtonAnim.LOCK_ALL_BUTTONS flag to Lock's value, either at once on entering the
 * state or after delay seconds counted down in OnUpdate, and then finishes the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Return true if screen ration like in iPad")]
    public class LockAnimButtons : FsmStateAction
    {
        public FsmBool Lock;
        [RangeAttribute(0f,999f)] public FsmFloat delay;
        float timeLeft;

        public override void OnEnter()
        {
            // A missing or zero delay applies the value on entry. A None Lock just finishes
            // without touching the flag.
            if(delay.IsNone || delay.Value == 0)
            {
                if(!Lock.IsNone)
                    ButtonAnim.LOCK_ALL_BUTTONS = Lock.Value;
                Finish();
            }
            else timeLeft = delay.Value;
        }

        public override void OnUpdate()
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                if (!Lock.IsNone)
                    ButtonAnim.LOCK_ALL_BUTTONS = Lock.Value;
                Finish();
            }
        }
    }

}
