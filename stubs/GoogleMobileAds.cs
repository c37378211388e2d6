// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), with only the members AdsManager calls. No ad is fetched
// or drawn: a request loads unless NO_ADS names admob, what is shown, hidden or destroyed is printed, and showing an ad
// uses it up.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            // The plug-in starts afresh: its rewarded video holds no ad and no handlers.
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
            Console.WriteLine("AdMob initialised for " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public enum AdPosition { Top, Bottom, TopLeft }

    public class BannerView
    {
        readonly string description;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            description = "AdMob banner " + adUnitId + " (" + adSize + " at " + position + ")";
        }

        public void LoadAd(AdRequest request) => loaded = AdNetworks.HasAd("admob");
        public void Show() => Console.WriteLine(description + (loaded ? " shown" : ": no ad to show"));
        public void Hide() => Console.WriteLine(description + " hidden");
        public void Destroy() => Console.WriteLine(description + " destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = AdNetworks.HasAd("admob");
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded) Console.WriteLine("AdMob interstitial " + adUnitId + " shown");
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = AdNetworks.HasAd("admob");
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Every event fires before Show returns, with a fixed reward of 100 coins. The AdMob
        /// plug-in instead raises these events later, as the video plays.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("AdMob rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 100 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class NativeExpressAdView { }
}
