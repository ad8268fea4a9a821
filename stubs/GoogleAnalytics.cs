// Stand-in for the Google Analytics Plugin for Unity (GoogleAnalyticsV4 tracker): records the
// screens and events it is given in the log.
public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour
{
    public void LogScreen(string title)
    {
        UnityEngine.Debug.Log("Google Analytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        UnityEngine.Debug.Log("Google Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
    }
}
