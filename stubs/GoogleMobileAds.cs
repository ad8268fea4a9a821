// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api, AdMob interstitials): a request
// loads the interstitial at once, and showing it logs the ad and uses it up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Imitates AdMob interstitials, but LoadAd succeeds inside the call and raises OnAdLoaded
    /// before returning, where the real SDK loads over the network and reports later.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (request == null)
            {
                Debug.Log("AdMob: interstitial " + adUnitId + " failed to load: no request");
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad request" });
                }
                return;
            }

            loaded = true;
            Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("AdMob: interstitial " + adUnitId + " is not loaded");
                return;
            }

            Debug.Log("AdMob: showed interstitial " + adUnitId);
            loaded = false;
        }
    }
}
