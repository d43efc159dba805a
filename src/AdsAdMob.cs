/*
 * Wraps the Google Mobile Ads SDK for interstitial, rewarded video and bottom banner ads. Start
 * initializes the SDK and runs two endless coroutines. One reloads interstitial and rewarded ads
 * every 25 seconds when they are not loaded, and the other reopens the banner request gate about
 * 27 seconds after it was closed. The ad objects are static, so all instances share them. Rewarded
 * completion reaches the caller through a stored callback invoked from the SDK reward event.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;


public class AdsAdMob : MonoBehaviour
{
    private bool isBannerRequestable = true;
    WaitForSeconds RVideoLoadDelay = new WaitForSeconds(25);
    private int bannerReqCounter = 0;
    private static InterstitialAd interstitialAd;
    private static RewardBasedVideoAd rewardBasedVideo;
    private static BannerView bannerView;


    // Start is called before the first frame update
    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        StartCoroutine(AutoLoadAds());
        StartCoroutine(waitForNextBannerRequest());
    }

    IEnumerator AutoLoadAds()
    {
        while (true)
        {
            RequestInterstitial();
            // Each pass requests the interstitial, waits 25 seconds, then requests the rewarded
            // video, so both are retried on a 25-second cycle; each request returns at once when
            // its ad is already loaded.
            yield return RVideoLoadDelay;
            RequestRewardBasedVideo();            
        }
    }

    IEnumerator waitForNextBannerRequest()
    {
        while (true)
        {
            if (25 < bannerReqCounter)
            {
                // The counter rises by 3 per check from 0, so the gate reopens at the check that
                // sees 27, about 27 seconds after ResetBannerRequestable; -5000 keeps it from
                // firing again until the next reset.
                bannerReqCounter = -5000;
                isBannerRequestable = true;
            }
            bannerReqCounter += 3;
            yield return DataConstants.delay3s;
        }
    }

    public void ResetBannerRequestable()
    {
        isBannerRequestable = false;
        bannerReqCounter = 0;
    }


    #region Interstitial AD APIs
    //=========|> Interstitial AD APIs<|===================#

    public void RequestInterstitial()
    {
        if (isInterstitialReady())
            return;
        
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // An earlier interstitial object that has not loaded is destroyed before a new one
        // replaces it.
        if (interstitialAd != null)
            interstitialAd.Destroy();
        interstitialAd = new InterstitialAd(adUnitId);
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
    }

    public bool isInterstitialReady()
    {
        return (interstitialAd != null) ? interstitialAd.IsLoaded() : false;
    }

    public void ShowInterstitial()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
    }
    #endregion


    #region RewardedVideo AD APIs
    //=========|> RewardedVideo AD APIs<|==================#
    public void RequestRewardBasedVideo()
    {
        if (isRewardedVideoReady())
            return;

        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // The SDK instance is a shared singleton, so this flag keeps the lifecycle handlers from
        // being attached again on every reload.
        if (rewardBasedEventHandlersSet == false)
        {
            // Called when the user should be rewarded for interacting with the ad.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

            rewardBasedEventHandlersSet = true;
        }

        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    public bool isRewardedVideoReady()
    {
        return (rewardBasedVideo != null) ? rewardBasedVideo.IsLoaded() : false;
    }

    public void ShowRewardedVideo(System.Action<bool> onComplete = null)
    {
        if (isRewardedVideoReady())
        {            
            rewardBasedVideo.Show();

            if (onComplete != null)
            {
                _onRVideoShown = onComplete;
                
                // Removing before adding keeps exactly one subscription of HandleOnAdRewarded
                // however many times a video is shown.
                rewardBasedVideo.OnAdRewarded -= HandleOnAdRewarded;
                rewardBasedVideo.OnAdRewarded += HandleOnAdRewarded;
            }
        }
    }

    /// <summary>
    /// Holds the callback from the latest show call that passed one; it is not cleared after it
    /// runs.
    /// </summary>
    System.Action<bool> _onRVideoShown;
    void HandleOnAdRewarded(object sender, EventArgs e)
    {
        if (_onRVideoShown != null)
            _onRVideoShown(true);
    }
    #endregion


    #region Banner AD APIs
    //=========|> Banner AD APIs<|==========#
    public void RequestBanner()
    {        
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public bool isBannerReady()
    {
        // Reports only that a banner object exists, not that its ad has loaded.
        return bannerView != null;
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();            
        }
        else if (isBannerRequestable == true)
        {
            // With no banner, a new one is created only when the gate is open; closing the gate
            // first limits creation to one per about 27 seconds.
            ResetBannerRequestable();
            DestroyBanner();
            RequestBanner();
        }
    }
    
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }
    #endregion
    

    #region RewardedVideo Ad LifeCycle
    //=========|> RewardedVideo ad lifecycle event handlers.

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
    }

    private bool rewardBasedEventHandlersSet = false;
    #endregion
}
