// Stand-in for Unity Ads, an ad service that is not rebuilt: every placement is ready, and a shown video
// ends at once with Finished, or with the result that a test's own call set in NextResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Advertisement " + placementId);
            showOptions.resultCallback(NextResult);
        }
    }
}
