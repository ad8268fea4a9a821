// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): records the progression and
// resource events it is given in the log.
namespace GameAnalyticsSDK
{
    /// <summary>
    /// Writes each progression or resource event to the Unity log as one line, where the real SDK
    /// sends its events to the GameAnalytics servers.
    /// </summary>
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            UnityEngine.Debug.Log("GameAnalytics: progression " + progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            string progression = progression01 + ":" + progression02;
            if (!string.IsNullOrEmpty(progression03))
            {
                progression += ":" + progression03;
            }
            UnityEngine.Debug.Log("GameAnalytics: progression " + progressionStatus + ":" + progression + " score " + score);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            UnityEngine.Debug.Log("GameAnalytics: resource " + flowType + " " + amount + " " + currency + " for " + itemType + ":" + itemId);
        }
    }
}
