// Stand-in for the MoPub ads plug-in: no ad network here; each call is printed. No banner or interstitial is
// shown once "remove ads" is bought. A requested rewarded video is ready at once, and a shown one is watched
// to its end: its reward goes to the scene's GamePlayManager, as the game's ad listener does.
using System;
using UnityEngine;

public static class MoPubAds {
    public static string _bannerAdUnitId = "banner";
    public static string _interstitialOnGpEndId = "interstitial-gameplay-end";
    public static string _rewardedOnSkipLevel = "rewarded-skip-level";
    public static string _RemoveAdPrefs = "removeAds";

    static bool adsRemoved {
        get { return PlayerPrefs.GetInt(_RemoveAdPrefs, 0) == 1; }
    }

    public static void showBanner(string adUnitId) {
        if (!adsRemoved) Console.WriteLine("ad: banner " + adUnitId);
    }

    public static void destroyBanner() {
        Console.WriteLine("ad: banner removed");
    }

    public static void loadAd(string adUnitId) {
        Console.WriteLine("ad: load " + adUnitId);
    }

    public static void showAd(string adUnitId) {
        if (!adsRemoved) Console.WriteLine("ad: interstitial " + adUnitId);
    }

    public static void requestRewardVideo(string adUnitId) {
        Console.WriteLine("ad: rewarded video ready " + adUnitId);
        GameConstants.rewardVideoCheck = true;
    }

    public static void showRewardVideo(string adUnitId) {
        Console.WriteLine("ad: rewarded video watched " + adUnitId);
        MonoBehaviour.FindObjectOfType<GamePlayManager>().onRewardedVideoComplete();
    }
}
