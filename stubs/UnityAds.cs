// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements, legacy API): initialising marks every
// placement ready, and showing a placement logs it and reports the video as watched to the end.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string gameId;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Debug.Log("Unity Ads: initialized game " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return gameId != null;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Finished;
            if (IsReady(placementId))
            {
                Debug.Log("Unity Ads: showed placement " + placementId);
            }
            else
            {
                Debug.Log("Unity Ads: cannot show " + placementId + ", not initialized");
                result = ShowResult.Failed;
            }

            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
