using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[Prefab("Google ads manager", true)]
public sealed class GoogleAdsManager : Singleton<GoogleAdsManager>
{
    #region Interstitial
    GoogleMobileAds.Api.InterstitialAd interstitialAd;

    public event Action OnInterstitialReady = () => { };
    public event Action OnInterstitialWasNotLoaded = () => { };

    public bool InterstitialIsReady
    {
        get { return Instance.interstitialAd == null ? false : Instance.interstitialAd.IsLoaded(); }
    }

    public void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        Debug.Log("Requesting interstitial ad... ...");

        Instance.interstitialAd = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        GoogleMobileAds.Api.AdRequest adRequest = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        Instance.interstitialAd.LoadAd(adRequest);

        Instance.interstitialAd.OnAdLoaded += OnInterstitialLoaded;
        Instance.interstitialAd.OnAdFailedToLoad += OnInterstitialLoadError;
    }

    public void ShowInterstitial()
    {
        Debug.Log("Showing interstitial ad... ...");

        if (Instance.InterstitialIsReady)
        {
            Instance.interstitialAd.Show();
        }
        else
        {
            Debug.Log("But the ad wasn't ready... ...");
        }
    }

    public void RequestAndShowInterstitial()
    {
        Instance.RequestAndShowInterstitial(10f);
    }

    public void RequestAndShowInterstitial(float maxWaitTime)
    {
        Instance.RequestInterstitial();
        Instance.StartCoroutine(Instance.WaitAndShowInterstitial(maxWaitTime));
    }

    IEnumerator WaitAndShowInterstitial(float maxWaitTime)
    {
        float time = 0f;

        while (time < maxWaitTime && !Instance.interstitialAd.IsLoaded())
        {
            time += Time.unscaledDeltaTime;
            yield return null;
        }

        Debug.Log("Showing interstitial ad... ...");
        Instance.interstitialAd.Show();
    }

    void OnInterstitialLoaded(object sender, EventArgs e)
    {
        Instance.OnInterstitialReady();
        Instance.interstitialAd.OnAdLoaded -= OnInterstitialLoaded;
        Instance.interstitialAd.OnAdFailedToLoad -= OnInterstitialLoadError;
    }

    void OnInterstitialLoadError(object sender, EventArgs e)
    {
        Instance.OnInterstitialWasNotLoaded();
        Instance.interstitialAd.OnAdLoaded -= OnInterstitialLoaded;
        Instance.interstitialAd.OnAdFailedToLoad -= OnInterstitialLoadError;
    }
    #endregion
}
