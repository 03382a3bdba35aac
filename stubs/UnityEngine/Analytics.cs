// Stand-in for the engine's analytics (UnityEngine.Analytics): the ad events the game reports
// (GameAnalitycs) and the data privacy calls of the settings window. Nothing leaves the machine: an
// event is written to the log, the opt-out status answers opted out (nothing is collected), and
// there is no privacy page to fetch, so that fetch fails.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void AdOffer(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Send("ad_offer", rewarded, advertisingNetwork, placementId, eventData);
        }

        public static void AdStart(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Send("ad_start", rewarded, advertisingNetwork, placementId, eventData);
        }

        public static void AdComplete(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Send("ad_complete", rewarded, advertisingNetwork, placementId, eventData);
        }

        public static void AdSkip(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Send("ad_skip", rewarded, advertisingNetwork, placementId, eventData);
        }

        static void Send(string name, bool rewarded, string network, string placementId, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + name + " rewarded=" + rewarded + " network=" + network + " placement=" + placementId + data);
        }
    }

    public static class DataPrivacy
    {
        public static void FetchOptOutStatus(Action<bool> optOutAction = null) { optOutAction?.Invoke(true); }

        public static void FetchPrivacyUrl(Action<string> success, Action<string> failure = null)
        {
            failure?.Invoke("No analytics data leaves this machine, so there is no privacy page.");
        }
    }
}
