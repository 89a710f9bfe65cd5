// Stand-in for the ad plug-in (AdMob): an ad service, so it makes no network call and no money. A requested
// interstitial is loaded at once; showing it prints that it was shown, and none is loaded after.
using UnityEngine;

public enum AdMobBanner { BANNER }

public enum AdMobLocation { BOTTOM_CENTER }

public static class AdMob {
    static bool interstitialLoaded;

    public static void init(string androidId, string iosId) => interstitialLoaded = false;
    public static void createBanner(string androidId, string iosId, AdMobBanner size, AdMobLocation location) => Debug.Log("Ad: banner at " + location);
    public static void requestInterstital(string androidId, string iosId) => interstitialLoaded = true;
    public static bool isInterstitalReady() => interstitialLoaded;

    public static void displayInterstital() {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        Debug.Log("Ad: interstitial shown");
    }
}
