/*
 * Carousel item for character skins. Setup takes the skin from SkinManager and tints and locks the
 * item by ownership through SetUnlocked. It also names the GameObject after the skin and points
 * the material at the skin's cell in a texture atlas. Select applies the skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSlippy : UISwipeZoneObject
{
    [SerializeField]
    private MeshRenderer render;
    [SerializeField]
    private GameObject UILockCanvas;
    [SerializeField]
    private Image lockImage;

    public override void Setup(int skinIndex, Transform parent)
    {
        base.Setup(skinIndex, parent);

        Skin = SkinManager.Instance.GetTextureSkin(skinIndex);
        
        Unlocked = SkinManager.Instance.GotTextureSkin(this.skinIndex);

        if (Unlocked == false)
        {
            SetUnlocked(false);
        }
        else
        {
            SetUnlocked(true);
        }

        gameObject.name = SkinManager.Instance.GetTextureSkin(skinIndex).Name;

        render.material.mainTexture = SkinManager.Instance.GetTextureAtlas(Skin.TextureAtlasIndex);

        // The atlas offset is in cells; multiplying by Slippy.SKIN_WIDTH and SKIN_HEIGHT turns it
        // into a texture offset, so cell (2, 1) becomes (2·SKIN_WIDTH, SKIN_HEIGHT).
        render.material.mainTextureOffset = new Vector2(Skin.TextureAtlasOffset.x * Slippy.SKIN_WIDTH, Skin.TextureAtlasOffset.y * Slippy.SKIN_HEIGHT);
    }

    public override void SetUnlocked(bool value)
    {
        if (value)
        {
            render.material.color = Color.white;
            UILockCanvas.gameObject.SetActive(false);
        }
        else
        {
            // Color32 (220, 220, 220, 150) is about 0.86 grey at 0.59 alpha, giving locked skins a
            // faded look.
            render.material.color = new Color32(220, 220, 220, 150);
            UILockCanvas.gameObject.SetActive(true);
        }
    }

    public override void Select()
    {
        base.Select();

        SkinManager.Instance.ApplyTextureSkin(skinIndex);
    }
}
