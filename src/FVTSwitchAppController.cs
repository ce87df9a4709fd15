using UnityEngine;

// Full version tracking: on "mg_fvtAction" CreateUIView switches to the installed full version.
public class FVTSwitchAppController : GlobalSingletonBehaviour<FVTSwitchAppController>
{
	protected override void DoAwake()
	{
		Messenger.AddListener<FVTAction>("mg_fvtAction", OnAction);
	}

	protected override void DoDestroy()
	{
		if (Messenger.eventTable.ContainsKey("mg_fvtAction")) {
			Messenger.RemoveListener<FVTAction>("mg_fvtAction", OnAction);
		}
	}

	void OnAction(FVTAction action)
	{
		if (action == FVTAction.CreateUIView) {
			Application.OpenURL(AppSettings.instance.appInfo.GetFullVersionAppUrl() + "://");
		}
	}
}
