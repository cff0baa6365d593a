/*
 * Collectible that bobs and spins forever through DOTween. A tagged trigger hides it, plays a
 * pickup sound, credits one earned cube and a score, then sinks it: one particle spawns and the
 * object returns to ObjectManager a second later. OnEnable restores the renderer, the collider and
 * the particle flag so that a reused object can be collected again. A game restart removes any
 * active instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DraraLix.Core;

public class Currency : BaseObstacle {

	[SerializeField]
	private Ease easing;
	[SerializeField]
	private float yTweenEndValue = 0.25f;
	[SerializeField]
	private float duration = 1f;

	[SerializeField]
	private MultipleClipAudioComponent pickupClips;

	[SerializeField]
	private GameObject deathParticlePrefab;
	bool spawnParticle = true;

	[SerializeField]
	private Renderer render;
	[SerializeField]
	private Collider collider;

	public void Awake()
	{
		RestartManager.Instance.OnRestart += OnGameRestarted;
	}

	protected void Start()
	{
		transform.DOMoveY(transform.position.y + yTweenEndValue, duration, false).SetEase(easing).SetLoops(-1, LoopType.Yoyo);

		transform.DORotate(new Vector3(0, 360, 0), duration * 2, RotateMode.FastBeyond360).SetLoops(-1);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		render.enabled = true;
		collider.enabled = true;
		spawnParticle = true;
	}
	public override void Initialize()
	{

	}

	public override void Sink(bool visually)
	{
		if(visually)
		{
			// The flag stops a repeated visual Sink from spawning another particle until OnEnable
			// resets it.
			if(spawnParticle) {
				ObjectManager.Instance.Instantiate(deathParticlePrefab, transform.position, deathParticlePrefab.transform.rotation, false, "G-CubesDeathParticle");
				spawnParticle = false;
			}
			// The delayed removal needs an active object, while Sink(false) skips the delay
			// altogether.
			if(gameObject.activeInHierarchy)
				StartCoroutine(DelayedDestroy(1));
		}else
		{
			DestroyImmediately();
		}

	}

	protected override void Triggered(Collider other)
	{
		render.enabled = false;
		collider.enabled = false;

		pickupClips.SetRandomClip();
		pickupClips.PlayWithRandomPitch(0.95f, 1.05f);
		SlippyWallet.Instance.AddCubes(CurrencyType.Earned, 1);

		ScoreManager.Instance.AddGCubes();

		Sink(true);
	}

	void OnGameRestarted()
	{
		if(gameObject.activeInHierarchy)
			ObjectManager.Instance.Destroy(this.gameObject);
	}

	IEnumerator DelayedDestroy(float delay)
	{
		yield return new WaitForSeconds(delay);
		ObjectManager.Instance.Destroy(this.gameObject);
	}

}
