/*
 * Decides when a video ad may play by timing a window from FirstDateTime and counting games;
 * ShowVideoAdIfTimeToShow resets both and passes the callback to AdsManager once both limits are
 * passed.
 */
using System;

public class AdsController
{
    private const int MandatoryGamesCount = 2;

    public static AdsController Instance = new AdsController();

    private TimeSpan TimeElapsed;

    private TimeSpan TimeLimit = new TimeSpan(0, 3, 0);

    private DateTime FirstDateTime;

    private int GamesCount;

    private AdsController()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public bool IsItTimeToShowAd()
    {
        TimeElapsed = DateTime.Now.Subtract(FirstDateTime);
        // Both must hold: more than three minutes have passed, and, since the count restarts at 1,
        // IncreaseGamesCount has run at least once.
        return TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount;
    }

    public void IncreaseGamesCount()
    {
        GamesCount++;
    }

    public void ShowVideoAdIfTimeToShow(Action action)
    {
        if (IsItTimeToShowAd())
        {
            // Resetting before showing makes the next ad wait another full window.
            FirstDateTime = DateTime.Now;
            GamesCount = 1;
            AdsManager.Instance.ShowVideoAd(action);
        }
    }
}
