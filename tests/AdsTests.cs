/*
 * Checks AdsManager and AdsController against the ads stub, where NextResult sets how the next
 * video ends and Show writes an "Advertisement" line. Time passing is simulated by moving a
 * private start time back rather than by waiting.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    [Fact]
    public void VideoAdRunsTheActionOnceAndOnlyWhenFinished()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        int runs = 0;
        // A skipped video must not run the action, yet the placement still counts as ready.
        Advertisement.NextResult = ShowResult.Skipped;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        Assert.Equal(0, runs);
        Assert.True(AdsManager.Instance.IsVideoAdReady());

        Advertisement.NextResult = ShowResult.Finished;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        // This show has no action, so runs stays at 1.
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(1, runs);
    }

    [Fact]
    public void InterstitialWaitsForThreeMinutesAndTwoGamesThenCountsAgain()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        AdsController controller = AdsController.Instance;
        // The private FirstDateTime is set four minutes back so that more than three minutes count
        // as passed.
        FieldInfo start = typeof(AdsController).GetField("FirstDateTime", BindingFlags.Instance | BindingFlags.NonPublic);
        int shows = 0;
        controller.Initialize();
        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        controller.Initialize();
        start.SetValue(controller, DateTime.Now.AddMinutes(-4));
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        Assert.Equal(0, shows);

        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        Assert.Equal(1, shows);
        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        // Right after a show, one more game with no time moved does not bring another show.
        Assert.Equal(1, shows);
        start.SetValue(controller, DateTime.Now.AddMinutes(-4));
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        start.SetValue(controller, DateTime.Now.AddMinutes(-4));
        controller.ShowVideoAdIfTimeToShow(() => shows++);
        // Of the two later tries with time moved back, only one shows an ad.
        Assert.Equal(2, shows);
    }

    [Fact]
    public void PcBuildIsAlwaysReadyAndWritesItsLine()
    {
        AdsManager.Instance.Initialize(AdsProvider.PCBuild);
        StringWriter output = GameTests.Capture();
        AdsManager.Instance.ShowVideoAd();
        Assert.True(AdsManager.Instance.IsVideoAdReady() && AdsManager.Instance.IsRewardedVideoAdReady());
        Assert.Equal("There will be shown video ad", output.ToString().Trim());
    }
}
