/*
 * Bridges C# to native ad functions that are statically linked into the app through DllImport
 * "__Internal", using a lazily created MonoBehaviour singleton. Each request stores the caller's
 * callbacks in public fields and then calls the native function. Results come back through the
 * public Do methods, and each of them invokes its stored callback only when one is set.
 * GetAdController must run before any of this, because it creates the GameObject that carries the
 * component.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AdmobController : MonoBehaviour
{
    [DllImport("__Internal")]
    public static extern void requestIDFA();

    [DllImport("__Internal")]
    public static extern void AdmobInitAd(int adType, string appId, string adId);

    [DllImport("__Internal")]
    public static extern void AdmobShowInterstitialAd();

    [DllImport("__Internal")]
    public static extern void AdmobShowRewarded();


    private static AdmobController AdmobControllerInsta;
    /// <summary>
    /// On first use, creates a GameObject named "AdmobController" and adds this component to it.
    /// Unity's null check is also true for a destroyed object, so a destroyed instance is rebuilt
    /// the same way.
    /// </summary>
    public static AdmobController GetAdController()
    {
        if (AdmobControllerInsta == null)
        {
            GameObject gameObject = new GameObject();
            gameObject.name = "AdmobController";
            AdmobControllerInsta = gameObject.AddComponent<AdmobController>();
        }
        return AdmobControllerInsta;
    }

    /// <summary>
    /// These fields hold only the latest callbacks. Each request overwrites them, so a result that
    /// arrives late goes to whoever asked last.
    /// </summary>
    public AdCallBack doIDFA;
    public AdCallBack doUserReward;
    public AdCallBack doNoUserReward;
    public AdCallBack doNoRewardVedioAd;
    public void RequestIDFA(AdCallBack doIDFA)
    {
        this.doIDFA = doIDFA;
        requestIDFA();
    }

    /// <summary>
    /// Banner, Interstitial and Rewarded all pass the enum value, cast to int, to the same native
    /// init. Any other ad type matches no case and nothing is initialized.
    /// </summary>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        switch (adType)
        {
            case enAdType.Banner:
                AdmobInitAd((int)adType, appId, adUnitId);
                break;
            case enAdType.Interstitial:
                AdmobInitAd((int)adType, appId, adUnitId);
                break;
            case enAdType.Rewarded:
                AdmobInitAd((int)adType, appId, adUnitId);
                break;
        }
    }

    /// <summary>
    /// Callbacks are stored before the native call so that they are already in place if a result
    /// comes back at once.
    /// </summary>
    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;
        AdmobShowRewarded();
    }

    public void ShowInteractionAd()
    {
        AdmobShowInterstitialAd();
    }

    public void ShowFullScreenAd()
    {

    }

    public void StopBanner()
    {

    }


    /// <summary>
    /// The Do methods check each callback for null first, so a result with no stored callback is
    /// ignored.
    /// </summary>
    public void DoRequestIDFA()
    {
        if (doIDFA != null)
        {
            doIDFA();
        }
    }

    public void DoRewardVerify()
    {
        if (doUserReward != null)
        {
            doUserReward();
        }
    }

    public void DoNotRewardVerify()
    {
        if (doNoUserReward != null)
        {
            doNoUserReward();
        }
    }

    public void DoNoRewardVideoAd()
    {
        if (doNoRewardVedioAd != null)
        {
            doNoRewardVedioAd();
        }
    }
}
