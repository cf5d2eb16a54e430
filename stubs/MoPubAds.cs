// Stand-in for the MoPub ad SDK: no ad service is reached; it prints what it loads and shows.
using UnityEngine;

public enum MoPubAdPosition
{
    TopLeft
}

public static class MoPubAds
{
    public static string _interstitialOnStartId = "interstitial";
    public static string _bannerAdUnitId = "banner";

    public static void loadAd(string adUnitId) => Player.Print("ad loaded: " + adUnitId);

    public static void showAd(string adUnitId) => Player.Print("ad shown: " + adUnitId);

    public static void initBanner(string adUnitId, MoPubAdPosition position) => Player.Print("ad placed: " + adUnitId + " at " + position);

    public static void showBanner(string adUnitId) => Player.Print("ad shown: " + adUnitId);
}
