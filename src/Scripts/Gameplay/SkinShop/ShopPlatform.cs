/*
 * Carousel item for platform skins. Setup colours its material with the skin's platform colour,
 * darkened and shown with a lock when the skin is not owned, and Select applies the skin. Skin
 * keeps its serialized value here because Setup does not assign it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPlatform : UISwipeZoneObject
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

        Unlocked = SkinManager.Instance.GotTextureSkin(this.skinIndex);

        if (Unlocked)
        {
            render.material.color = SkinManager.Instance.GetTextureSkin(skinIndex).WorldSkin.Platform;
            UILockCanvas.gameObject.SetActive(false);
        }
        else
        {
            // Color.grey × 0.5 is (0.25, 0.25, 0.25, 0.5), so a locked platform shows a quarter of
            // each colour channel at half its alpha.
            render.material.color = SkinManager.Instance.GetTextureSkin(skinIndex).WorldSkin.Platform * (Color.grey * 0.5f);
            UILockCanvas.gameObject.SetActive(true);
        }
    }

    public override void Select()
    {
        base.Select();

        SkinManager.Instance.ApplyTextureSkin(skinIndex);
    }

    public override void SetUnlocked(bool value)
    {
    }
}
