/*
 * Wall that oscillates between its base and initWallPosOffset above it, starting from a random
 * end. Setup starts it, while Initialize only logs an error. A tagged trigger sinks the wall
 * visually and kills the player. The visual sink spawns a particle, shakes the camera, plays a
 * sound, fades the shadow, hides the wall and adds a combo point. Two seconds later the particle
 * is hidden and the object returns to ObjectManager.
 */
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class ObstacleWallOfDeath : BaseObstacle
{
    [SerializeField]
    private GameObject wallObj;
    [SerializeField]
    private MeshRenderer wallObjRender;
    [SerializeField]
    private Ease movementEasing = Ease.InOutExpo;
    [SerializeField]
    private float movementDuration = 0.5f;
    [SerializeField]
    private float initWallPosOffset = 7f;

    [SerializeField]
    private GameObject deathParticlePrefab;
    GameObject myDeathParticle;
    [SerializeField]
    private ObstacleShadow  shadow;
    [SerializeField]
    private MultipleClipAudioComponent deathClips;

    [SerializeField]
    private bool moveDown = true;

    public void Setup(float movementSpeed)
    {
        movementDuration = movementSpeed;

        // Stops the loop from an earlier Setup so a reused obstacle does not run two tweens on the
        // wall.
        wallObj.transform.DOKill();

        // Integer Random.Range excludes the maximum, so chance runs 0–100. Values 51–100, which is
        // 50 of 101 outcomes, start the wall high and move it down.
        var chance = Random.Range(0, 101);
        moveDown = chance > 50 ? true : false;
        var yPos = moveDown ? transform.position.y + initWallPosOffset : transform.position.y;

        wallObj.transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
        wallObjRender.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Obstacle;
        wallObj.transform.DOMoveY(moveDown ? transform.position.y : transform.position.y + initWallPosOffset, movementDuration, false)
                  .SetEase(movementEasing).SetLoops(-1, LoopType.Yoyo);

        wallObjRender.enabled = true;

        shadow.Setup(moveDown, movementDuration);
    }

    public override void Initialize()
    {
        Debug.LogError("Dont use me! Use Setup instead - an ugly fish");
    }

    public override void Sink(bool visually)
    {
        if(visually)
        {
            // The particle is instantiated once per obstacle, then reused on later sinks by moving
            // it and reactivating it.
            if (myDeathParticle == null) {
                myDeathParticle = Instantiate(deathParticlePrefab.gameObject, wallObj.transform.position, transform.rotation);
            }else
            {
                myDeathParticle.transform.position = wallObj.transform.position;
                myDeathParticle.transform.rotation = wallObj.transform.rotation;
                myDeathParticle.SetActive(true);
            }
			CameraFollower.Instance.ScreenShake(ShakeStrength.Subtle, true);
            deathClips.SetRandomClip();
            deathClips.PlayWithRandomPitch(0.95f, 1.05f);
            // Invoke looks up the method by its name string, so renaming DisableDeathParticle
            // breaks this call without a compile error.
            Invoke("DisableDeathParticle", 2);
            shadow.FadeOut();
            wallObjRender.enabled = false;
            ScoreManager.Instance.AddToCombo();
        }else
        {
            DestroyImmediately();
        }
        
    }

    protected override void Triggered(Collider other)
    {
        Sink(true);
        Slippy.Instance.AudioController.PlayDeathByWallSound();
		Slippy.Instance.Death();
    }

    private void DisableDeathParticle()
    {
        myDeathParticle.SetActive(false);

        if(gameObject.activeInHierarchy)
            ObjectManager.Instance.Destroy(gameObject);
    }
		
}
