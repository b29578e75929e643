/*
 * Plays ads through Unity Advertisements, using IsBeingShown to refuse another show while one
 * runs; the result callback runs the finalize action only for a finished ad.
 */
using UnityEngine.Advertisements;

public class UnityAds : AdsProviderBase
{
    const string RewardedVideoId = "rewardedVideo";
    const string VideoId = "video";

    public UnityAds()
    {
    }

    public override void ShowVideoAd()
    {
        if (!IsVideoAdReady())
            return;

        // Set before Show so the readiness checks return false until HandleShowResult runs.
        IsBeingShown = true;
        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(VideoId, options);
    }

    public override bool IsRewardedVideoAdReady()
    {
        return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
    }

    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId) && !IsBeingShown;
    }

    void HandleShowResult(ShowResult result)
    {
        // Cleared for every result, so a skipped or failed ad also allows the next show, while
        // FinalizeAd stays set for a later finished ad.
        IsBeingShown = false;

        switch (result)
        {
            case ShowResult.Finished:
                OnFinalizeAd();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
