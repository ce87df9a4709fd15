/*
 * Reads the active app type from AppSettings and reports whether it is paid, through an optional
 * bool variable and one of two events, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("...")]
	[ActionCategory("ELTELIO")]
	public class ELTELIO_FullLite : FsmStateAction
	{
		[ActionSection("Store result")]
		[UIHint(UIHint.Variable)]
		public FsmBool isFullVersion;
		
		[ActionSection("Events")]
		public FsmEvent FullVervsion;
		public FsmEvent LiteVervsion;

		public override void Reset()
		{
			isFullVersion = null;
			FullVervsion = null;
			LiteVervsion = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			MageAppType activeType = AppSettings.instance.appInfo.activeAppType;

			// Only MageAppType.paid counts as full. Every other type takes the lite branch, which
			// sets false and sends LiteVervsion.
			if(activeType==MageAppType.paid)
			{
				if(!isFullVersion.IsNone) {isFullVersion.Value=true;}
				if(FullVervsion!=null) {Fsm.Event(FullVervsion);}
			}//paid
			else
			{
				if(!isFullVersion.IsNone) {isFullVersion.Value=false;}
				if(LiteVervsion!=null) {Fsm.Event(LiteVervsion);}
			}//!paid
			
			Finish();
		}
	}
}
