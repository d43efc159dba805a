// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api): ads load at once and are "shown" as log
// lines; a shown ad is used up; a rewarded video pays its ad unit's reward and closes while it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => StandIn.Write("ads: initialized " + appId);
    }

    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string unit;
        bool loaded;
        public InterstitialAd(string adUnitId) => unit = adUnitId;
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            StandIn.Write("ads: interstitial loaded " + unit);
        }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandIn.Write("ads: interstitial shown " + unit);
        }
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        string unit; // the loaded ad unit; null when nothing is loaded
        RewardBasedVideoAd() { }
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void ResetState() => Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unit = adUnitId;
            StandIn.Write("ads: rewarded video loaded " + adUnitId);
        }
        public bool IsLoaded() => unit != null;
        public void Show()
        {
            if (unit == null) return;
            var reward = new Reward("reward", 1); // every stand-in ad unit pays this
            StandIn.Write($"ads: rewarded video shown {unit} (reward {reward.Amount} {reward.Type})");
            unit = null; // used up before the handlers run, so they may load the next one
            // The video plays until the next frame; then the reward and the close arrive.
            StandIn.Later(() =>
            {
                OnAdRewarded?.Invoke(this, reward);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class Reward : EventArgs
    {
        internal Reward(string type, double amount) { Type = type; Amount = amount; }
        public string Type { get; }
        public double Amount { get; }
    }

    public class BannerView
    {
        readonly string unit;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => unit = $"{adUnitId} ({adSize}, {position})";
        public void LoadAd(AdRequest request) => Log("loaded");
        public void Show() => Log("shown");
        public void Hide() => Log("hidden");
        public void Destroy() => Log("destroyed");
        void Log(string what) => StandIn.Write($"ads: banner {what} {unit}");
    }

    public class AdSize
    {
        readonly int width, height;
        AdSize(int width, int height) { this.width = width; this.height = height; }
        public static AdSize Banner { get; } = new AdSize(320, 50);
        public override string ToString() => $"{width}x{height}";
    }

    public enum AdPosition { Bottom }
}
