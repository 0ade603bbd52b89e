/*
 * Keeps a record, per SDK, of which ad types have been initialized and forwards ad requests to the
 * platform ad controllers through one shared static instance. InitAd rejects a second banner from
 * any SDK and any repeated SDK and type pair before it passes the request to AndroidAdController.
 * For rewarded video, the caller's three callbacks are stored, and the DoUserReward and
 * DoNoRewardVedioAd wrappers are passed on in their place so that an analytics event fires after
 * the caller's code. DoNoAdmobRewardVedioAd falls back to the ChuanShanJia rewarded ad, but only
 * if that pair was registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdController
{
    /// <summary>
    /// The one shared instance, created when the class is first used. All registration state lives
    /// here.
    /// </summary>
    public static AdController adControllerInsta = new AdController();
    /// <summary>
    /// Maps each SDK to the ad types registered for it. InitAd uses it to reject duplicates, and
    /// DoNoAdmobRewardVedioAd uses it to decide whether a fallback exists.
    /// </summary>
    private Dictionary<enSDKType, List<enAdType>> adDatas = new Dictionary<enSDKType, List<enAdType>>();
    /// <summary>
    /// Callbacks from the latest ShowRewardBasedVideoAd call. A later request replaces them, so
    /// results that arrive late reach the newest caller.
    /// </summary>
    private AdCallBack doUserReward;
    private AdCallBack doNoUserReward;
    private AdCallBack doNoRewardVedioAd;

    public void RequestIDFA(AdCallBack doIDFA)
    {
        AdmobController.GetAdController().RequestIDFA(doIDFA);
    }

    public void InitAd(enSDKType sdkType, enAdType adType, string appId, string adUnitId, string appKey = "")
    {
        // Only one banner is allowed across all SDKs. If any SDK already lists Banner, the call
        // logs an error and returns before anything is recorded or forwarded.
        if (adType == enAdType.Banner)
        {
            foreach (var adData in adDatas)
            {
                if (adData.Value.Contains(enAdType.Banner))
                {
                    Debug.LogError("Banner被重复初始化，只能选择一种Banner");
                    return;
                }
            }
        }

        // A repeated pair logs an error and stops here. Only a new pair is recorded and then
        // reaches the native init call below.
        if (adDatas.ContainsKey(sdkType))
        {
            if (adDatas[sdkType].Contains(adType))
            {
                Debug.LogError("重复初始化，sdkType=" + sdkType + ",adType=" + adType);
                return;
            }
            else
            {
                adDatas[sdkType].Add(adType);
            }
        }
        else
        {
            adDatas.Add(sdkType, new List<enAdType>() { adType });
        }



        AndroidAdController.GetAdController().InitAd(sdkType, adType, appId, adUnitId, appKey);

    }

    public void ShowInterstitialAd()
    {
        AndroidAdController.GetAdController().ShowInteractionAd();
    }

    public void ShowFullScreenAd()
    {
        AndroidAdController.GetAdController().ShowFullScreenAd();
    }

    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        // The analytics event counts every request, whether or not an ad is later shown.
        Umeng.Analytics.Event("QingQiuGuangGao");
        AndroidAdController.GetAdController().ShowRewardVideoAd(DoUserReward, doNoUserReward, DoNoRewardVedioAd);
    }

    public void DoUserReward()
    {
        if (doUserReward != null)
        {
            doUserReward();
        }
        Umeng.Analytics.Event("WanChengGuanKan");
    }

    public void DoNoAdmobRewardVedioAd()
    {
        // The fallback reuses the callbacks stored by the last request. If no ChuanShanJia
        // rewarded ad was registered, it reports that no ad is available.
        if (adDatas.ContainsKey(enSDKType.ChuanShanJia) && adDatas[enSDKType.ChuanShanJia].Contains(enAdType.Rewarded))
        {
            CSJiOSAdController.GetAdController().ShowRewardVideoAd(DoUserReward, doNoUserReward, DoNoRewardVedioAd);
        }
        else
        {
            DoNoRewardVedioAd();
        }
    }

    public void DoNoRewardVedioAd()
    {
        if (doNoRewardVedioAd != null)
        {
            doNoRewardVedioAd();
        }
        Umeng.Analytics.Event("WuGuangGao");
    }

    public void StopBanner()
    {
        AndroidAdController.GetAdController().StopBanner();
    }
}
