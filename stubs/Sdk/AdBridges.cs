// Stand-in for the native ad SDK bridges (Android, and ChuanShanJia on iOS): no ad is shown;
// a rewarded video is reported as watched to the end, so the game's reward paths run.
using UnityEngine;

public class AndroidAdController
{
    static AndroidAdController adControllerInsta = new AndroidAdController();

    public static AndroidAdController GetAdController()
    {
        return adControllerInsta;
    }

    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adUnitId, string appKey)
    {
        Debug.Log("[Ad] init " + sdkType + " " + adType);
    }

    public void ShowInteractionAd()
    {
        Debug.Log("[Ad] interstitial");
    }

    public void ShowFullScreenAd()
    {
        Debug.Log("[Ad] full screen");
    }

    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        Debug.Log("[Ad] rewarded video watched");
        doUserReward?.Invoke();
    }

    public void StopBanner()
    {
        Debug.Log("[Ad] stop banner");
    }
}

public class CSJiOSAdController : AndroidAdController
{
    static CSJiOSAdController csjInsta = new CSJiOSAdController();

    public static new CSJiOSAdController GetAdController()
    {
        return csjInsta;
    }
}
