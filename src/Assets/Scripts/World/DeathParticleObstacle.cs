/*
 * Tints this particle renderer with the current skin's obstacle colour on Awake, then again each
 * time SkinManager applies a new texture skin.
 */
using UnityEngine;

public class DeathParticleObstacle : MonoBehaviour {

    private ParticleSystemRenderer blocksRender;

    public void Awake()
    {
        SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;

        blocksRender = gameObject.GetComponent<ParticleSystemRenderer>();
        
        blocksRender.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Obstacle;
    }

    private void OnNewSkin(TextureSkin skin)
    {
        blocksRender.material.color = skin.WorldSkin.Obstacle;
    }
}
