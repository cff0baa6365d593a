/*
 * Keeps a shadow renderer in the current texture skin's shadow color and fades it between that
 * color and outColor when FadeIn or FadeOut is called.
 */
using UnityEngine;

public class PlatformShadow : MonoBehaviour
{

	#region Reference Variables

	#endregion

	#region My Variables
	[SerializeField]
	private MeshRenderer render;

	[SerializeField]
	private Color outColor;

	/// <summary>
	/// Target of FadeIn and start of FadeOut; refreshed on enable and on each skin change.
	/// </summary>
	private Color skinShadowColor;
	
	private bool isInit;

	#endregion

	#region Internal Variables

	#endregion

	#region Callbacks
	public void Start()
	{
		RestartManager.Instance.OnRestart += OnRestart;
		SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;
	}

	private void OnNewSkin(TextureSkin skin)
	{
		if(isInit)
		{
			if(gameObject.activeInHierarchy)
			{
				// StopAllCoroutines also cancels a running FadeIn or FadeOut, so a skin change
				// mid-fade replaces it with a 0.3 s fade to the new shadow color.
				StopAllCoroutines();
				StartCoroutine(DoFade(render.material.color, skin.WorldSkin.Shadow, 0.3f));

			} else
			{
				render.material.color = skin.WorldSkin.Shadow;
				isInit = true;

			}
		} else
		{
			render.material.color = skin.WorldSkin.Shadow;
			isInit = true;

		}

		skinShadowColor = skin.WorldSkin.Shadow;
	}

	public void OnEnable()
	{
		skinShadowColor = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Shadow;
		render.material.color = skinShadowColor;
	}

	#endregion

	#region Methods
	public void FadeIn(float duration)
	{
		StartCoroutine(DoFade(outColor, skinShadowColor, duration));
	}

	public void FadeOut(float duration)
	{
		StartCoroutine(DoFade(skinShadowColor, outColor, duration));
	}
	#endregion

	#region Co-Routines
	#endregion

	#region Events
	private void OnRestart()
	{
	}
	#endregion

	#region Coroutines
	/// <summary>
	/// Writes on the first frame, with no end-of-frame wait; a duration of 0 makes the step
	/// infinite, so the loop ends after one write.
	/// </summary>
	private System.Collections.IEnumerator DoFade(Color from, Color to, float duration)
	{
		float t = 0f;
		while(t <= 1f)
		{
			render.material.color = Color.Lerp(from, to, t);

			t += Time.deltaTime / duration;
			yield return null;
		}
	}
	#endregion

	#region Editor Callbacks

	#endregion

}
