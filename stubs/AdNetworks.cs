// Shared by the three ad network stand-ins (GoogleMobileAds.Api, ChartboostSDK, UnityEngine.Advertisements):
// the NO_ADS setting lists the networks (admob, chartboost, unity) that have no ad to give.
static class AdNetworks
{
    public static bool HasAd(string network) => !(System.Environment.GetEnvironmentVariable("NO_ADS") ?? "").Contains(network);
}
