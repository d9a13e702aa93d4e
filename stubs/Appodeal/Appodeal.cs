// Stand-in for the Appodeal Unity SDK (AppodealAds.Unity.Api.Appodeal and its listener interfaces): ad types
// given to initialize are loaded at once; show plays the loaded ad for its length of real time on the
// simulated clock (a rewarded video 30 s, an interstitial 5 s), during which that type is not loaded, then
// closes it through the listener: a video always ends watched to the end.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoClosed(bool finished);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        const float VideoSeconds = 30f, InterstitialSeconds = 5f;
        static int initialized, showing;
        static IRewardedVideoAdListener videoListener;
        static IInterstitialAdListener interstitialListener;

        static Appodeal()
        {
            Engine.OnReset += () => { initialized = showing = 0; videoListener = null; interstitialListener = null; };
        }

        public static void initialize(string appKey, int adTypes) { initialized |= adTypes; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { videoListener = listener; }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }

        public static bool isLoaded(int adTypes) => (initialized & adTypes) == adTypes && (showing & adTypes) == 0;

        // Shows one ad of the type given; false when none is loaded.
        public static bool show(int adType)
        {
            if (!isLoaded(adType)) return false;
            showing |= adType;
            Engine.AfterRealtime(adType == REWARDED_VIDEO ? VideoSeconds : InterstitialSeconds, () =>
            {
                showing &= ~adType;
                if (adType == REWARDED_VIDEO) videoListener?.onRewardedVideoClosed(true);
                else interstitialListener?.onInterstitialClosed();
            });
            return true;
        }
    }
}
