/*
 * Writes the configured property once, after delay seconds of frame time have built up since the
 * state was entered, and then finishes.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UnityObject), Tooltip("Sets the value of any public property or field on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
    public class SetPropertyWithDelay : FsmStateAction
    {
        public FsmProperty targetProperty;
        public FsmFloat delay;
        float time;

        public override void Reset()
        {
            targetProperty = new FsmProperty { setProperty = true };
            delay = null;
            time = 0;
        }

        public override void OnEnter()
        {
            time = 0;
        }

        public override void OnUpdate()
        {

            time += Time.deltaTime;

            // The delay is checked only in OnUpdate, so even a zero delay writes on the first
            // frame rather than on entry. A 0.5 s delay at 60 fps takes about 30 frames.
            if (time >= delay.Value)
            {
                targetProperty.SetValue();
                Finish();
            }

        }
       
    }
}
