// Stands in for the ad network (Appodeal), which is not rebuilt here: a rewarded video counts as
// watched and an interstitial as shown, and both say so in the log. On a phone a full-screen ad takes
// the app to the background until it closes; OnFullScreenAd tells the host to pause and resume the app.
using UnityEngine;
using DraraLix.Core;

public class AppodealController : MonoBehaviour
{
    public static AppodealController Instance;

    /// <summary>
    /// True when a full-screen ad takes over the screen, false when it closes.
    /// </summary>
    public System.Action<bool> OnFullScreenAd;

    [SerializeField]
    private int rewardAmount = 10;

    public RewardedVideoAds RewardVideos { get; private set; }
    public InterstitialAds Interstitials { get; private set; }
    public IapTracking IapTracker { get; private set; }

    private void Awake()
    {
        Instance = this;
        RewardVideos = new RewardedVideoAds(this);
        Interstitials = new InterstitialAds(this);
        IapTracker = new IapTracking();
    }

    private void SetFullScreen(bool value)
    {
        if (OnFullScreenAd != null)
            OnFullScreenAd(value);
    }

    public class RewardedVideoAds
    {
        private readonly AppodealController controller;

        public RewardedVideoAds(AppodealController controller)
        {
            this.controller = controller;
        }

        public void ShowRewardedVideo()
        {
            controller.SetFullScreen(true);
            Debug.Log("Ad stand-in: rewarded video watched, reward " + controller.rewardAmount);

            if (EventContainer.Instance.OnRewardAdComplete != null)
                EventContainer.Instance.OnRewardAdComplete(controller.rewardAmount);

            controller.SetFullScreen(false);
        }
    }

    public class InterstitialAds
    {
        private readonly AppodealController controller;

        public InterstitialAds(AppodealController controller)
        {
            this.controller = controller;
        }

        public void ShowInterstitial()
        {
            controller.SetFullScreen(true);
            Debug.Log("Ad stand-in: interstitial shown");
            controller.SetFullScreen(false);
        }
    }

    public class IapTracking
    {
        public void TrackIAP(double price, string currency)
        {
            Debug.Log("Ad stand-in: purchase tracked, " + price + " " + currency);
        }
    }
}
