/*
 * Sets up Unity Ads with a platform-specific game id, in non-test mode, on Android and iPhone
 * only. AlHacerClick shows the "rewardedVideo" placement when an ad is ready and turns the show
 * result into one of three static events.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// The static events start with empty handlers so they can be invoked with no subscribers, and
    /// they are shared by every AdsManager instance.
    /// </summary>
    public static event Action OnVideoWached = () => { };
    public static event Action OnVideoSkipped = () => { };
    public static event Action OnVideoError = () => { };

    void Awake ()
    {
		if (Advertisement.isSupported)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Advertisement.Initialize("YOUR_ANDROID_GAME_ID", false);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Advertisement.Initialize("YOUR_IOS_GAME_ID", false);
			}
		}
	}
	
    public void AlHacerClick ()
    {
		// If no ad is ready, nothing is shown and no event fires.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions()
			{
				resultCallback = HandleShowResults
			};

			Advertisement.Show ("rewardedVideo", options);
		}
    }
	
	void HandleShowResults (ShowResult result)
	{
        switch (result)
        {
            case ShowResult.Finished:
                OnVideoWached();
                break;
            case ShowResult.Skipped:
                OnVideoSkipped();
                break;
            // On platforms where Advertisement.isSupported was false, no initialization ran, so no
            // ad becomes ready and these results never arrive.
            case ShowResult.Failed:
                OnVideoError();
                break;
        }
    }
}
