/*
 * Singleton front for ad playback: Initialize builds a concrete AdsProviderBase from the enum and
 * initializes it, and every other call forwards to that provider, so Initialize must run first.
 */
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    private AdsProviderBase AdsProvider;

    private AdsManager()
    {
    }

    private event EventHandler FinalizeAd;

    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }

    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }

    public void ShowVideoAd(Action action)
    {
        // The action is stored on the provider and runs only if that provider reaches
        // OnFinalizeAd, which clears it after one call.
        AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }

    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }

    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }

    /// <summary>
    /// Replaces any earlier provider, so a second Initialize drops the first one's stored callback.
    /// </summary>
    private void SetAdsProvider(AdsProvider adsProvider)
    {
        switch (adsProvider)
        {
            case global::AdsProvider.PCBuild:
                AdsProvider = new PCBuild();
                break;
            // Unknown values fall back to Unity Ads.
            case global::AdsProvider.UnityAds:
            default:
                AdsProvider = new UnityAds();
                break;
        }
    }
}
