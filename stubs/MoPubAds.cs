// Stand-in for the MoPub ads plug-in, written for src/CarSelectionSceneScript.cs: no ad network;
// each call prints one line.
using System;

public static class MoPubAds
{
    public static string _interstitialOnSelectionId = "interstitial-on-selection";

    public static void hideBanner() => Console.WriteLine("MoPubAds hideBanner");

    public static void loadAd(string adUnitId) => Console.WriteLine("MoPubAds loadAd " + adUnitId);

    public static void showAd(string adUnitId) => Console.WriteLine("MoPubAds showAd " + adUnitId);
}
