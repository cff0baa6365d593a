/*
 * Texture-skin controller that fetches the available texture skins, spawns a shop model for each
 * along the diagonal, and ties Apply, Purchase and Back to the skin manager. Selecting an item
 * previews its skin on the player. For that reason, Back re-applies the skin that was applied
 * before browsing, and Apply keeps the previewed skin only when it is owned.
 */
using UnityEngine;
using DraraLix.Core;
using DG.Tweening;

public class TextureSkinShopController : PhysicalShopObjectController
{
    protected override void Start()
    {
        SkinManager.Instance.OnNewTextureSkinEarned += OnNewTextureSkinEarned;
        // Must come before base.Start, which computes the clamp bounds from skinInfos.
        skinInfos = SkinManager.Instance.GetAvailableTextureSkins();
        base.Start();
    }

    private void OnNewTextureSkinEarned(TextureSkin skin)
    {
        UpdateShopObjects();
    }

    public override void SetupShopObjects()
    {
        for (int i = 0; i < skinInfos.Count; i++)
        {
            TextureSkin textureSkin = skinInfos[i].Skin as TextureSkin;
            // Item i is placed at (spacing·i, 0, −spacing·i) from this transform; spacing 5 puts
            // item 2 at (10, 0, −10).
            GameObject obj = Instantiate(textureSkin.ShopModelPrefab, transform.position + new Vector3(objectSpacing * i, 0f, -objectSpacing * i), textureSkin.ShopModelPrefab.transform.rotation);
            obj.name = skinInfos[i].Skin.Name;
            obj.transform.SetParent(transform);
            TextureSkinShopObject textureSkinOb = obj.GetComponent<TextureSkinShopObject>();

            textureSkinOb.Setup(skinInfos[i]);
            shopObjects.Add(textureSkinOb);
        }
        // Parents this controller under the scroll content, so moving the content carries every
        // item with it.
        scrollPanel.ChildToScroll(transform);
    }

    public override void ApplyPressed()
    {
        base.ApplyPressed();
        if (!SkinManager.Instance.GotTextureSkin(shopObjectPreviewSkinId))
        {
            return;
        }
        SkinManager.Instance.ApplyTextureSkin(shopObjectPreviewSkinId);
    }

    public override void PurchasePressed()
    {
        // Applies and returns to the main menu only after a direct purchase. Entry 0 returns false
        // and goes through the reward flow instead.
        bool success = CurrentlyPreviewedObject.OnBuyPressed();
        if (success)
        {
            ApplyPressed();
            UIController.Instance.ShowPanel(GameState.MainMenu);
        }
    }

    public override void BackPressed()
    {
        base.BackPressed();
        SkinManager.Instance.ApplyTextureSkin(shopObjectAppliedSkinId);
    }

    public override void SetCurrentSkin()
    {
        // Points both preview and applied at the worn skin, so the shop opens centered on it.
        shopObjectAppliedSkinId = SkinManager.Instance.CurrentTextureSkinIndex;
        CurrentlyPreviewedObject = GetPhysicalShopObjectBySkinId(shopObjectAppliedSkinId);
        shopObjectPreviewSkinId = shopObjectAppliedSkinId;
        shopObjectAppliedIndex = GetShopObjectIndexBySkinId(shopObjectAppliedSkinId);
        shopObjectPreviewIndex = shopObjectAppliedIndex;
    }
}
