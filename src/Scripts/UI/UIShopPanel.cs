/*
 * Shop screen. On Show it fills in the current skin's name and the owned and total skin counts
 * from SkinManager. Its button handlers forward apply, purchase and back to PhysicalShop.
 * ShowApply and ShowPrice switch the shared apply/buy button between its two states.
 * UpdateNameField is public so that the name can change as the carousel moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPanel : UIPanel
{
    [SerializeField]
    private Text nameField;
    [SerializeField]
    private Text unlockedSkinCount;
    [SerializeField]
    private Text totalSkinCount;
    [SerializeField]
    private ShopApplyBuyButton applyBuyButton;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void Show()
    {
        base.Show();
        UpdateNameField(SkinManager.Instance.GetCurrentTextureSkin().Name);
        UpdateUnlockedSkinCountField(SkinManager.Instance.GetOwnedTextureSkinCount());
        UpdateTotalSkinCountField(SkinManager.Instance.GetTotalSkinCount());
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void OnApplyBtnClicked()
    {
        // Plays the select sound before forwarding, so it sounds whatever PhysicalShop then does.
        UIAudioController.Instance.PlaySkinSelectClip();
        PhysicalShop.Instance.ApplyPressed();
    }

    public void OnPurchasePressed()
    {
        PhysicalShop.Instance.PurchasePressed();
    }

    public void ShowApply()
    {
        applyBuyButton.ShowApply();
    }

    public void ShowPrice(int id)
    {
        applyBuyButton.ShowMoney(id);
    }

    protected override void OnBackBtnPressed()
    {
        // Runs the base back handling first, then lets PhysicalShop react to leaving the shop.
        base.OnBackBtnPressed();

        PhysicalShop.Instance.BackPressed();
    }

    public void UpdateNameField(string name)
    {
        nameField.text = name;
    }

    private void UpdateUnlockedSkinCountField(int count)
    {
        unlockedSkinCount.text = count.ToString();
    }

    private void UpdateTotalSkinCountField(int count)
    {
        totalSkinCount.text = count.ToString();
    }

    private void NewSkinSelected(int obj)
    {
    }
}
