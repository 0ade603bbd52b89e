// Stand-in for the Umeng analytics SDK: nothing is sent anywhere, each call is only logged.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] start " + appKey + " " + channelId);
        }

        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] event " + eventId);
        }
    }
}
