// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; once initialized,
// every placement is ready and a shown ad plays to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ad] " + placementId + " played to its end");
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
