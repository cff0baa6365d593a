/*
 * Shop item for one texture skin. Setup maps its atlas region onto the model and unlocks it if the
 * skin is owned or its Id is 0. Selecting it previews the skin and shows Apply for an owned skin
 * or the price otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;
using DG.Tweening;

public class TextureSkinShopObject : PhysicalShopObject
{
    [SerializeField]
    private MeshRenderer render;

    private bool iapSetup = false;

    private TextureSkin textureSkin;
    string localizedPriceString = string.Empty;

    public override void Setup(SkinInfo info)
    {
        base.Setup(info);
        textureSkin = info.Skin as TextureSkin;
        UpdateShopInfo();
        SetupTexture();
    }

    public override void Select()
    {
        base.Select();
        SkinManager.Instance.PreviewTextureSkin(Info.Id);
        UIShopPanel shopPanel = UIController.Instance.GetPanel(GameState.Skin) as UIShopPanel;
        if (SkinManager.Instance.GotTextureSkin(Info.Id))
        {
            shopPanel.ShowApply();
        }
        else
        {
            shopPanel.ShowPrice(Info.Skin.ListId);
        }
    }

    private void SetupTexture()
    {
        // Reading material gives this renderer its own material instance, so each item's atlas
        // offset stays separate.
        render.material.mainTexture = SkinManager.Instance.GetTextureAtlas(textureSkin.TextureAtlasIndex);
        render.material.mainTextureOffset = textureSkin.TextureAtlasOffset;
    }

    public override void UpdateShopInfo()
    {
        // Only ever unlocks; nothing here sets the lock again.
        if (SkinManager.Instance.GotTextureSkin(Info.Id) || Info.Id == 0)
        {
            SetUnlocked(true);
        }
    }
}
