/*
 * On Awake, opens the rate view through this object's OpenUIView when RateUIViewModeLoader reports
 * that a view is due now.
 */
using UnityEngine;

///<summary>Just invokes open()</summary>
public class OpenRateUIView : MonoBehaviour
{
	public bool OpenNow;
	private void openRateUIView()
	{
		OpenUIView openUIView = gameObject.GetComponent<OpenUIView>();
		openUIView.enabled = true;
		openUIView.Invoke("DoTouch", 0);
	}
	void Awake(){
		if (!RateUIViewModeLoader.NoViewNeeded && RateUIViewModeLoader.ShouldShowUIViewNow	)
			openRateUIView();
	}
}
