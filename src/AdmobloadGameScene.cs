using System.Collections;
using UnityEngine;

public class AdmobloadGameScene : MonoBehaviour
{

	GoogleMobileAds.Api.InterstitialAd interstitial;


	// Use this for initialization
	void Awake()
	{
        if (GameManager.Instance.AdCounter == 0)
        {
            this.RequestInterstitial();
        }
	}
	
	
	void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Initialize an InterstitialAd.
		this.interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
		// Create an empty ad request.
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}
	
	public void MostrarInterstitial()
	{
		if(this.interstitial.IsLoaded())
		{
			this.interstitial.Show();
		}
	}

	public void WaitAndMostrarInterstitial(float maxWaitTime)
	{
		StartCoroutine(WaitAndShowInterstitial(maxWaitTime));
	}

	IEnumerator WaitAndShowInterstitial(float maxWaitTime)
	{
		float time = 0f;
		
		while (time < maxWaitTime && !interstitial.IsLoaded())
		{
			time += Time.unscaledDeltaTime;
			yield return null;
		}

		this.interstitial.Show();
	}
}
