using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game's wrapper over the ad SDK: rewarded videos, challenge interstitials, the premium (no ads) state
// and the Android storage permission the SDK asks for.
public class AppodealManager : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
{
    public static AppodealManager instance;

    public Sprite PremiumButton;
    public Action<bool> UserIsPremiumCallback;

    private bool isPremium;
    private Action<VideoResult> videoCallback;
    private string sceneAfterInterstitial;

    // The storage permission as the player answered the game's permission panel (settings keep the answer in
    // "AskedWritePerms": 1 granted, -1 refused).
    public bool hasWritePerms { get { return PlayerPrefs.GetInt("AskedWritePerms", 0).Equals(1); } }

    void Awake()
    {
        if (instance == null)
            instance = this;

        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
    }

    // The phone's Android API level (Build.VERSION.SDK_INT).
    public static int getSDKInt()
    {
        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            return version.GetStatic<int>("SDK_INT");
        }
    }

    public bool UserIsPremium() { return isPremium; }

    // Only purchases call this (remove ads receipt, its local proof, or a purchase just made).
    public void SetUserAsPremium(bool premium)
    {
        isPremium = premium;
        if (UserIsPremiumCallback != null)
            UserIsPremiumCallback(premium);
    }

    // A premium user (ads removed) gets the reward without the video, as BadgeManager's ad bars then say
    // ("AdsRemovedTopTxt", "AdsRemovedMergedGiftBadge").
    public bool IsVideoReady() { return isPremium || Appodeal.isLoaded(Appodeal.REWARDED_VIDEO); }

    public void TryShowVideo(Action<VideoResult> callback)
    {
        if (isPremium)
        {
            callback(VideoResult.Finished);
            return;
        }
        videoCallback = callback;
        if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            VideoEnded(VideoResult.Failed);
    }

    public void onRewardedVideoClosed(bool finished)
    {
        VideoEnded(finished ? VideoResult.Finished : VideoResult.Skipped);
    }

    private void VideoEnded(VideoResult result)
    {
        Action<VideoResult> callback = videoCallback;
        videoCallback = null;
        if (callback != null)
            callback(result);
    }

    public void CancelAdCallback() { videoCallback = null; }

    public void SceneChanged() { videoCallback = null; }

    // Called instead of loading the menu (or the next challenge round): the interstitial plays first when one
    // is loaded and the user is not premium; the scene loads when it closes.
    public void TryShowChallengeInterstitial(bool toMenu)
    {
        sceneAfterInterstitial = toMenu ? "titlescreen" : "singleplayerGame";
        if (!isPremium && Appodeal.show(Appodeal.INTERSTITIAL))
            DataControl.Instance.ChallengeAdShown();
        else
            onInterstitialClosed();
    }

    public void onInterstitialClosed()
    {
        SceneManager.LoadScene(sceneAfterInterstitial);
    }
}
