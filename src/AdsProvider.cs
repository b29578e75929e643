/// <summary>
/// Chooses which ad backend AdsManager creates; unrecognized values get Unity Ads.
/// </summary>
public enum AdsProvider
{
    UnityAds = 0,
    PCBuild = 1
}
