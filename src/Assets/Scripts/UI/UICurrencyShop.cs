/*
 * Scrolls its list to the top on each Show and starts a rewarded video when its reward button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyShop : UIPanel {

    [SerializeField]
    private ScrollRect scrollRect;

    public override void Show() {
        base.Show();

        scrollRect.verticalNormalizedPosition = 1;
    }

    public void OnVideoRewardButtonPressed(int amount) {
        AppodealController.Instance.RewardVideos.ShowRewardedVideo();
    }
}
