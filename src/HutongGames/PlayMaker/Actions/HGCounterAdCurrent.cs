using HutongGames.PlayMaker;

using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Класс для получения текущей выбранной рекламы. 
	/// </summary>
	[ActionCategory("ELTELIO")]
	[Tooltip("Iformation about currentli enabled ad")]
	public class GetCounterAd : FsmStateAction
	{
		/// <summary>
		/// Board Number
		/// </summary>
		public AdShowObjectSwitcher.BoardEnum Board;

		/// <summary>
		/// Contains the currently enabled ad information If the loader did not finish loading the stored data will be used.
		/// </summary>
        [ActionSection("Store result")]
        [UIHint(UIHint.Variable)]
		public FsmString currentAd;

		/// <summary>
		/// Resets the values.
		/// </summary>
		public override void Reset() 
		{
			currentAd = null;
		}
		
		/// <summary>
		/// Called when Fsm state is entered.
		/// </summary>
        public override void OnEnter()
        {
            // When no variable is bound the ad is not read, and the action still finishes.
            if (!currentAd.IsNone)
            {
                currentAd.Value = CounterAdsLoader.GetCurrentAd((int)Board);
            }
            
            Finish();
        }
	}
	
	/// <summary>
	/// Класс для опреления включенности доски<see cref="CounterAdsLoader"/>.
	/// </summary>
	[ActionCategory("ELTELIO")]
	[Tooltip("Iformation about enabling couter ads boards")]
	public class GetCounterAdBoardEnabled : FsmStateAction
	{
		/// <summary>
		/// Board Number
		/// </summary>
		public AdShowObjectSwitcher.BoardEnum Board;
		
		/// <summary>
		/// Contains the  board enabling information If the loader did not finish loading the stored data will be used.
		/// </summary>
        [ActionSection("Store result")]
        [UIHint(UIHint.Variable)]
		public FsmBool isEnabled;

        /// <summary>
        /// Event which is fired if ad enabled
        /// </summary>
        [ActionSection("Events")] 
        public FsmEvent IsEnabled;
		
		/// <summary>
        /// Event which is fired if ad disabled
        /// </summary>
        public FsmEvent IsDisabled;

        /// <summary>
        /// Resets the values.
        /// </summary>
        public override void Reset()
        {
            isEnabled = null;
            IsEnabled = null;
            IsDisabled = null;
        }
		
		/// <summary>
		/// Called when Fsm state is entered.
		/// </summary>
        public override void OnEnter()
        {
            // The value is read whether or not isEnabled is bound, since the events need it.
            bool isAdEnabled = CounterAdsLoader.IsAdBoardEnabled((int)Board);
            if (!isEnabled.IsNone)
            {
                isEnabled.Value = isAdEnabled;
            }
            
			// Exactly one of the two events is sent; an unset event does nothing.
			if (isAdEnabled)
            {
                Fsm.Event(IsEnabled);
            }
			else
			{
                Fsm.Event(IsDisabled);
			}
            
            Finish();
        }
	}
}
