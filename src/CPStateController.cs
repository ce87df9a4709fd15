// Stand-in for the cross-promotion service: no ads content; the update ends the frame after Run.
using System.Collections;

/// <summary>
/// Publishes its progress in a static updateState that callers read without an instance. The value
/// is Loading from Awake, Ready or Stop (per cp.disable) one frame after Start, and None once the
/// instance is destroyed.
/// </summary>
public class CPStateController : GlobalSingletonBehaviour<CPStateController>
{
	public static DLCLoader.LoadingState updateState { get; private set; }

	public bool isShowStamp { get; private set; }

	protected override void DoAwake()
	{
		updateState = DLCLoader.LoadingState.Loading;
		Messenger.AddListener<CPStampAction, bool>("mg_cpStampAction", OnStampAction);
	}

	IEnumerator Start()
	{
		yield return null;
		updateState = AppSettings.instance.cp.disable ? DLCLoader.LoadingState.Stop : DLCLoader.LoadingState.Ready;
	}

	protected override void DoDestroy()
	{
		updateState = DLCLoader.LoadingState.None;
		if (Messenger.eventTable.ContainsKey("mg_cpStampAction")) {
			Messenger.RemoveListener<CPStampAction, bool>("mg_cpStampAction", OnStampAction);
		}
	}

	void OnStampAction(CPStampAction action, bool show)
	{
		// Only the Show action changes isShowStamp; any other action is ignored.
		if (action == CPStampAction.Show) isShowStamp = show;
	}
}
