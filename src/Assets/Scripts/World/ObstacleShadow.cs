/*
 * Shadow that pulses between a top and a bottom scale in step with a wall obstacle's movement. It
 * uses the skin's shadow colour and fades to fadeOutColor on death. Setup and FadeOut each kill
 * running transform tweens first, so the loops never stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ObstacleShadow : MonoBehaviour {

	[SerializeField]
	private Vector3 bottomShadowScale;
	[SerializeField]
	private Vector3 topShadowScale;
	[SerializeField]
	private MeshRenderer render;
	[SerializeField]
	private Color fadeOutColor;

	private Color skinShadowColor;

	public void Start()
	{
		SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;
	}

	private void OnNewSkin(TextureSkin skin)
	{
		render.material.color = skin.WorldSkin.Shadow;
		skinShadowColor = skin.WorldSkin.Shadow;
	}

	public void Setup(bool startingTop, float duration)
	{
		transform.DOKill();
		render.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Shadow;
			
		// startingTop matches a wall that begins high: the shadow starts at top scale and
		// yoyo-loops toward bottom scale over the wall's own duration.
		if(startingTop)
		{
			transform.localScale = topShadowScale;

			transform.DOScale(bottomShadowScale, duration).SetLoops(-1, LoopType.Yoyo);
		}else
		{
			transform.localScale = bottomShadowScale;

			transform.DOScale(topShadowScale, duration).SetLoops(-1, LoopType.Yoyo);
		}



	}

	public void FadeOut()
	{
		transform.DOKill();

		if(gameObject.activeInHierarchy)
			StartCoroutine(DoFade(render.material.color, fadeOutColor, 0.5f));
	}

	public void OnEnable()
	{
		skinShadowColor = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Shadow;
	}

	IEnumerator DoFade(Color from, Color to, float duration)
	{
		var t = 0f;
		while(t <= 1)
		{
			render.material.color = Color.Lerp(from, to, t);
			// t grows by deltaTime/duration each frame, so a 0.5 s fade at 60 fps steps about
			// 0.033 per frame and takes roughly 30 frames.
			t += Time.deltaTime / duration;
			yield return null;
		}
	}


}
