/*
 * Tints the smoke renderer and its child blocks renderer with the skin's death-particle colour on
 * Awake, and again whenever SkinManager applies a new texture skin.
 */
using UnityEngine;

public class DeathParticle : MonoBehaviour
{

	[SerializeField]
    private GameObject blocks;
    private ParticleSystemRenderer smokeRender;
    private ParticleSystemRenderer blocksRender;

    public void Awake()
    {
        SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;

        blocksRender = blocks.GetComponent<ParticleSystemRenderer>();
        smokeRender = GetComponent<ParticleSystemRenderer>();

        // Reading Renderer.material gives this renderer its own material instance, so the shared
        // asset is not recoloured.
        smokeRender.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.DeathParticle;
        blocksRender.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.DeathParticle;
    }

    private void OnNewSkin(TextureSkin skin)
    {
        smokeRender.material.color = skin.WorldSkin.DeathParticle;
        blocksRender.material.color = skin.WorldSkin.DeathParticle;
    }

}
