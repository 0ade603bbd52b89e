// Stand-in for the app-store review prompt: nothing is shown, the request is only logged.
using UnityEngine;

public static class DialogController
{
    public static void ShowPingLun(string appId, AdCallBack callback)
    {
        Debug.Log("[Review] ask for a review of " + appId);
    }
}
