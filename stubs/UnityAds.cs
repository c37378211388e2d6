// Stand-in for Unity Ads (UnityEngine.Advertisements), with only the members AdsManager calls. No ad is fetched
// or drawn: once initialised an ad is ready unless NO_ADS names unity, and what is shown is printed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Console.WriteLine("Unity Ads initialised for " + gameId);
        }

        public static bool IsReady() => isInitialized && AdNetworks.HasAd("unity");

        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions options)
        {
            var ready = IsReady();
            if (ready) Console.WriteLine("Unity Ads " + placementId + " shown");
            options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
