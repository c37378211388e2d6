// Stand-in for the Chartboost plug-in (ChartboostSDK), with only the members AdsManager calls. No ad is fetched
// or drawn: caching succeeds unless NO_ADS names chartboost, a cached ad is kept per location until it is shown,
// and what is shown is printed.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        static void Cache(string ad, CBLocation location)
        {
            if (AdNetworks.HasAd("chartboost")) cached.Add(ad + " at " + location);
            else cached.Remove(ad + " at " + location);
        }

        static void Show(string ad, CBLocation location)
        {
            if (cached.Remove(ad + " at " + location)) Console.WriteLine("Chartboost " + ad + " at " + location + " shown");
        }

        public static void cacheInterstitial(CBLocation location) => Cache("interstitial", location);
        public static bool hasInterstitial(CBLocation location) => cached.Contains("interstitial at " + location);
        public static void showInterstitial(CBLocation location) => Show("interstitial", location);
        public static void cacheRewardedVideo(CBLocation location) => Cache("rewarded video", location);
        public static bool hasRewardedVideo(CBLocation location) => cached.Contains("rewarded video at " + location);
        public static void showRewardedVideo(CBLocation location) => Show("rewarded video", location);
    }
}
