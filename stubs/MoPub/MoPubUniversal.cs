// Stand-in for the MoPub ads plugin (MoPubUniversal, MoPubAdPos).
using System;
using UnityEngine;

public enum MoPubAdPos { BOTTOM_RIGHT }

public static class MoPubUniversal
{
    public static event Action BannerReceiveFailedEvent;
    public static event Action InterstitialReceivedEvent;
    public static event Action InterstitialReceiveFailedEvent;
    public static event Action InterstitialClosedEvent;
    public static event Action VideoInterstitialReceivedEvent;
    public static event Action VideoInterstitialClosedEvent;
    public static event Action<string> VideoAdFinishedEvent;

    public static void Init() { }

    /// <summary>
    /// Gives a fixed 5 on any device, while the MoPub plugin measures the real screen.
    /// </summary>
    public static float GetScreenInchSize() { return 5f; }

    public static bool CanFitTabletBanner() { return Screen.width >= 728 && Screen.height >= 90; }

    public static void CreateStandardBanner(string adUnitId, MoPubAdPos position) { }

    public static void DestroyBanner() { }

    /// <summary>
    /// Requests always succeed, and no ReceiveFailed event is ever raised, unlike the plugin.
    /// </summary>
    public static void RequestInterstitial(string adUnitId) { Post(() => Raise(InterstitialReceivedEvent)); }

    public static bool IsInterstitialReady(string adUnitId) { return true; }

    public static void ShowInterstitial(string adUnitId) { Post(() => Raise(InterstitialClosedEvent)); }

    public static void RequestVideoInterstitial(string adUnitId) { Post(() => Raise(VideoInterstitialReceivedEvent)); }

    public static bool IsVideoInterstitialReady(string adUnitId) { return true; }

    public static void ShowVideoInterstitial(string adUnitId)
    {
        Post(() =>
        {
            if (VideoAdFinishedEvent != null) VideoAdFinishedEvent("completed");
            Raise(VideoInterstitialClosedEvent);
        });
    }

    public static string GetVideoAdNetowrk() { return "MoPub"; }

    public static string GetVideoAdsRewardAmount() { return "1"; }

    static void Raise(Action e) { if (e != null) e(); }

    static void Post(Action action) { StandIn.SdkCallbacks.Post(action); }
}

