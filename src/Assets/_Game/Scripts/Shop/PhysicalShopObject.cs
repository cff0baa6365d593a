/*
 * Base for a selectable item in the 3D shop. It holds its SkinInfo, scales up when selected,
 * scales down and tweens back to its setup rotation when deselected, and toggles a lock overlay.
 * OnBuyPressed decides what a buy press does from the skins left, the wallet total and whether the
 * item is list entry 0. It returns true only for a direct purchase.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public abstract class PhysicalShopObject : MonoBehaviour
{
    public SkinInfo Info { get; private set; }

    [SerializeField] private GameObject lockUI;

    [SerializeField] private Vector3 scaleSelected = Vector3.one;
    [SerializeField] private Vector3 scaleDeselected = Vector3.one;
    [SerializeField] private float scaleDuration = 0.25f;

    private Vector3 initRotation;

    public virtual void Setup(SkinInfo info)
    {
        // This rotation is the one Deselect tweens back to.
        initRotation = transform.eulerAngles;
        Info = info;
    }

    public virtual void Select()
    {
        DoScale(scaleSelected, scaleDuration);
    }

    public virtual void Deselect()
    {
        DoScale(scaleDeselected, scaleDuration);
        transform.DORotate(initRotation, scaleDuration, RotateMode.Fast);
    }

    public virtual bool OnBuyPressed()
    {
        if (!SkinManager.Instance.AnyTextureSkinsLeft())
        {
            return false;
        }

        // List entry 0 costs the box price, and every other entry costs the regular skin price.
        int price = Info.Skin.ListId == 0 ? SkinManager.Instance.SkinPriceBox : SkinManager.Instance.SkinPrice;
        int total = SlippyWallet.Instance.GetTotalCubes();

        // When nothing is unlocked yet, entry 0 opens the Reward panel for free. It then falls
        // through to the generic button sound and returns false, so the caller applies nothing.
        if (!SkinManager.Instance.AnySkinsUnlocked() && Info.Skin.ListId == 0)
        {
            UIController.Instance.ShowPanel(GameState.Reward);
            GameAnalyticsController.Instance.LogCustomEvent("FirstFreeSkin", price);
        }
        else if (total >= price)
        {
            // Entry 0 never buys directly. It opens the reward flow, which charges the box price
            // itself, and returns false.
            if (Info.Skin.ListId == 0)
            {
                UIController.Instance.ShowPanel(GameState.Reward);
                UIAudioController.Instance.PlaySkinSelectClip();
                GameAnalyticsController.Instance.LogCustomEvent(Info.Skin.Name, price);
                return false;
            }
            SkinManager.Instance.BuyTextureSkin(Info.Skin.ListId);
            SlippyWallet.Instance.SubtractCubes(SpendType.Skin, price);
            GameAnalyticsController.Instance.LogCustomEvent(Info.Skin.Name, price);
            UIAudioController.Instance.PlaySkinSelectClip();
            return true;
        }

        // Reached when the wallet is short, and also after the free first box.
        UIAudioController.Instance.PlayGenericButtonSound();
        return false;
    }

    public void SetUnlocked(bool value)
    {
        lockUI.SetActive(!value);
    }

    private void DoScale(Vector3 endValue, float duration)
    {
        // Kills every tween on this transform, including a Deselect rotation that is still running
        // when Select follows.
        transform.DOKill();
        transform.DOScale(endValue, duration);
    }

    public abstract void UpdateShopInfo();
}
