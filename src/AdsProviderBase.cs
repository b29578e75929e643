/*
 * Base for ad backends: subclasses report readiness and show ads, while OnFinalizeAd clears the
 * showing flag and runs the stored FinalizeAd callback once, then drops it.
 */
using System;

public abstract class AdsProviderBase
{
    public Action FinalizeAd;

    protected bool IsBeingShown;

    protected AdsProviderBase()
    {
    }

    public virtual void Initialize()
    {
        IsBeingShown = false;
    }

    public abstract void ShowVideoAd();

    public void OnFinalizeAd()
    {
        IsBeingShown = false;
        if (FinalizeAd != null)
        {
            FinalizeAd();
            FinalizeAd = null;
        }
    }

    public abstract bool IsVideoAdReady();

    public abstract bool IsRewardedVideoAdReady();
}
