/*
 * Dresses a reward preview model in a chosen texture skin. Setup parents it to the given
 * transform, keeping its world position, then sets the skin's atlas texture and its offset into
 * that atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;

public class RewardSlippy : MonoBehaviour
{
    [SerializeField] MeshRenderer render;

    public void Setup(int skinIndex, Transform parent)
    {
        TextureSkin skin = SkinManager.Instance.GetTextureSkin(skinIndex);
        transform.SetParent(parent);
        render.material.mainTexture = SkinManager.Instance.GetTextureAtlas(skin.TextureAtlasIndex);
        render.material.mainTextureOffset = new Vector2(skin.TextureAtlasOffset.x, skin.TextureAtlasOffset.y);
    }
}
