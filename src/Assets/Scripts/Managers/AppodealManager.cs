using System;
using UnityEngine;

// The game's wrapper over the ad SDK: rewarded videos, challenge interstitials, the premium (no ads) state
// and the Android storage permission the SDK asks for.
public class AppodealManager : MonoBehaviour
{
    public static AppodealManager instance;

    public Sprite PremiumButton; // TODO(#8)
    public bool hasWritePerms; // TODO(#8)
    public Action<bool> UserIsPremiumCallback; // TODO(#8)

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public static int getSDKInt() { return 0; } // TODO(#8)
    public bool UserIsPremium() { return false; } // TODO(#8)
    public void SetUserAsPremium(bool premium) { } // TODO(#8)
    public bool IsVideoReady() { return false; } // TODO(#8)
    public void TryShowVideo(Action<VideoResult> callback) { } // TODO(#8)
    public void CancelAdCallback() { } // TODO(#8)
    public void TryShowChallengeInterstitial(bool toMenu) { } // TODO(#8)
    public void SceneChanged() { } // TODO(#8)
}
