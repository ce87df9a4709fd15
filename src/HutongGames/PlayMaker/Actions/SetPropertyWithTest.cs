using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Writes targetProperty on entry, and with everyFrame on every frame, only while check is true.
    /// </summary>
    [ActionCategory(ActionCategory.UnityObject), Tooltip("Sets the value of any public property or field on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
    public class SetPropertyWithTest : FsmStateAction
    {
        public FsmProperty targetProperty;
        /// <summary>
        /// check is read on entry and, with everyFrame, on every frame.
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
            if(everyFrame && check.Value)
                targetProperty.SetValue();

        }

    }
}
