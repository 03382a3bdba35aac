/*
 * Static wrappers report rewarded-video offers, starts, completions and skips to Unity Analytics
 * as rewarded ads, using the reward type's name as the placement id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Rewired.UI.ControlMapper;

public class GameAnalitycs {
	/// <summary>
	/// Both offer events go through AdOffer and differ only by this click value: 0 when the button
	/// is shown and 1 when it is clicked.
	/// </summary>
	private static Dictionary<string, object> paramsDisplayed = new Dictionary<string, object>
	{
		{ "click", 0 }
	};

	private static Dictionary<string, object> paramsClick = new Dictionary<string, object>
	{
		{ "click", 1 }
	};

    public static void OnDisplayedRewardedVideoButton(eRewardType id)
    {
        AnalyticsEvent.AdOffer(true, null, id.ToString(), paramsDisplayed);
    }

    public static void OnClickedRewardedVideoButton(eRewardType id)
    {
        AnalyticsEvent.AdOffer(true, null, id.ToString(), paramsClick);
    }

    public static void OnStartedRewardedVideo(eRewardType id)
    {
        AnalyticsEvent.AdStart(true, null, id.ToString(), null);
    }

    public static void OnCompletedRewardedVideo(eRewardType id)
    {
        AnalyticsEvent.AdComplete(true, null, id.ToString(), null);
    }

    public static void OnSkippedRewardedVideo(eRewardType id)
    {
        AnalyticsEvent.AdSkip(true, null, id.ToString(), null);
    }
}
