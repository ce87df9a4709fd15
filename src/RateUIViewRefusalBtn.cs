/*
 * After the base close behaviour runs, logs a RateSystem analytics event whose Refuse value is the
 * current RateUIViewModeLoader mode.
 */
using System.Collections.Generic;

using UnityEngine.Analytics;

public class RateUIViewRefusalBtn : CloseUIView
{
    protected override void DoTouch()
    {
        base.DoTouch();
        const string ANALYTICS_EVENT_NAME = "RateSystem";
        var analyticsDictionary = new Dictionary<string, object>();
        analyticsDictionary.Add("Refuse", RateUIViewModeLoader.mode.ToString());
        Analytics.CustomEvent(ANALYTICS_EVENT_NAME, analyticsDictionary);
    }
}
