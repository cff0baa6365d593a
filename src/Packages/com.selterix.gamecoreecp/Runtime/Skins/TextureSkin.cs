/*
 * Extends Skin with an atlas index, a set of world colors and an atlas offset that is computed at
 * runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureSkin : Skin
{
    /// <summary>
    /// FormerlySerializedAs lets data saved under the old name textureAtlas load into this field.
    /// </summary>
    [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("textureAtlas")]
    private int textureAtlasIndex;
    [SerializeField]
    private WorldSkin worldSkin;

    private Vector2 textureAtlasOffset;

    public WorldSkin WorldSkin
    {
        get { return worldSkin; }
    }

    public Vector2 TextureAtlasOffset
    {
        get { return textureAtlasOffset; }
        private set { textureAtlasOffset = value; }
    }

    public int TextureAtlasIndex
    {
        get { return textureAtlasIndex; }
        private set { textureAtlasIndex = value; }
    }

    public void SetTextureOffset(Vector2 offset)
    {
        TextureAtlasOffset = offset;
    }
}
