using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Writes targetProperty on entry only when check is true.
    /// </summary>
    [ActionCategory(ActionCategory.UnityObject), Tooltip("Sets the value of any public property or field on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
    public class SetPropertyWithTest : FsmStateAction
    {
        public FsmProperty targetProperty;
        /// <summary>
        /// check is read once, in OnEnter. Changing it later has no effect on this entry.
        /// </summary>
        [UIHint(UIHint.Variable)] public FsmBool check;
        public bool everyFrame;
        float time;

        public override void Reset()
        {
            targetProperty = new FsmProperty { setProperty = true };
            everyFrame = false;
            check = false;
            time = 0;
        }

        public override void OnEnter()
        {
            if (check.Value)
                targetProperty.SetValue();

            // With everyFrame set, the action stays active until the state exits.
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            // The per-frame write ignores check, so it keeps writing even while check is false.
            if(everyFrame)
                targetProperty.SetValue();

        }

    }
}
