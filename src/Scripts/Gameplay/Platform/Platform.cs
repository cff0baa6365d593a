/*
 * Drives one step of the platform path. On enable it registers itself in the spawner's shared
 * Platforms list, takes its list position as its index and tweens up to y 0. When the rise ends it
 * becomes jumpable and may place an obstacle ahead and a currency pickup above its jump point.
 * Landing on it pulses its scale, attaches Slippy, sinks the previous platform's obstacle and
 * lights, adds score and starts the sink. The sink tweens it down (for the Position target), fades
 * its color and destroys it two seconds after the tween ends, while skin changes recolor or fade
 * its material.
 */
using DraraLix.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Platform : DraraLixObject
{
	#region Reference Variables
	#endregion

	#region My Variables
	[SerializeField]
	private Transform slippySpawnPos;

	[SerializeField]
	private Transform jumpPoint;

	[SerializeField]
	private Vector3 currencySpawnOffset = new Vector3(0, 1f, 0);

	[SerializeField]
	private GameObject currencyPrefab;

	[SerializeField]
	private float popupDelay = 0.5f;

	[SerializeField]
	private TweenTarget tweenTarget;

	[SerializeField]
	private float popupTime = 1f;

	[SerializeField]
	private float aliveTime = 1f;

	[SerializeField]
	private float sinkTime = 4f;


	[SerializeField]
	private Ease popupEasing;

	[SerializeField]
	private Ease sinkEasing;


	[SerializeField]
	private float endTargetPosition = -2.5f;

	[SerializeField]
	private AnimationCurve landingScaling;

	[SerializeField]
	private AnimationCurve scaleEasingCurve;

	[SerializeField]
	private Text indexText;

	[SerializeField]
	private bool isJumpable = false;

	public Transform JumpPoint
	{
		get { return jumpPoint; }
		private set { jumpPoint = value; }
	}

	public bool IsJumpable
	{
		get { return isJumpable; }
		private set { isJumpable = value; }
	}

	public ObstacleWallOfDeath MyObstacle
	{
		get { return myObstacle; }
		private set { myObstacle = value; }
	}

	[SerializeField]
	private MeshRenderer render;

	[SerializeField]
	private Color startColor;

	[SerializeField]
	private Color endColor;


	[SerializeField]
	private PlatformBase platformBasePrefab;


	[SerializeField]
	private float obstacleYOffset = 2.5f;



	public bool SpawnCurrency
	{
		get { return spawnCurrency; }
		set { spawnCurrency = value; }
	}

	public float SinkTime
	{
		get { return sinkTime; }
		private set { sinkTime = value; }
	}

	public Transform SlippySpawnPos
	{
		get { return slippySpawnPos; }
		private set { slippySpawnPos = value; }
	}

	#endregion

	#region Internal Variables
	private float tColor = 0f;
	/// <summary>
	/// Position of this platform in PlatformSpawner.Platforms at enable time; index 0 is treated as
	/// the first platform, and OnSlippyLand reads the entry before it.
	/// </summary>
	private int myIndex;
	private bool isInitialized;

	private bool spawnCurrency;

	private ObstacleWallOfDeath myObstacle;

	private PlatformBase platformBaseObj;

	private Currency currency;

	/// <summary>
	/// Set before destruction so the spawner's restart loop skips platforms already being
	/// destroyed.
	/// </summary>
	public bool IsDead = false;

	/// <summary>
	/// False until the first skin event, which sets the color directly instead of fading.
	/// </summary>
	private bool isInit;

	private Coroutine fadeRoutine;
	#endregion


	#region Callbacks
	public void Awake()
	{
		startColor = render.material.color;
		SkinManager.Instance.OnNewTextureSkinApplied += OnNewSkin;
	}

	private void OnNewSkin(TextureSkin skin)
	{
		if(isInit)
		{
			if(gameObject.activeInHierarchy)
			{
				// Stops a running skin fade so two fades do not write the color at once, then
				// fades from the current color to the new skin color over 0.3 s.
				if(fadeRoutine != null)
					StopCoroutine(fadeRoutine);
				fadeRoutine = StartCoroutine(DoFade(render.material.color, skin.WorldSkin.Platform, 0.3f));

			} else
			{
				render.material.color = skin.WorldSkin.Platform;
				isInit = true;

			}
		} else
		{
			render.material.color = skin.WorldSkin.Platform;
			isInit = true;

		}

	}

	public void OnEnable()
	{
		PlatformSpawner.Instance.Platforms.Add(this);
		IsDead = false;
		IsJumpable = false;

		render.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Platform;
		myIndex = PlatformSpawner.Instance.Platforms.Count - 1;

		Popup(false);
	}

	public void SpawnBase()
	{
		// The base sits at y 0.004 under the platform's X and Z and joins the spawner's
		// PlatformBases list, which CheckForBaseDestruction walks.
		var obj = ObjectManager.Instance.Instantiate(platformBasePrefab.gameObject, new Vector3(transform.position.x, .004f, transform.position.z), transform.rotation, false, "PlatformBase");
		platformBaseObj = obj.GetComponent<PlatformBase>();
		PlatformSpawner.Instance.PlatformBases.Add(platformBaseObj);
	}

	public void OnDisable()
	{
		// Kills tweens on this transform so a running rise or sink neither keeps moving it nor
		// fires its completion handler; the resets below clear per-run state before the next
		// OnEnable.
		DOTween.Kill(this.transform);
		tColor = 0f;

		MyObstacle = null;

		transform.parent = null;
		transform.localScale = Vector3.one;
		SpawnCurrency = false;
		currency = null;
		platformBaseObj = null;
	}

	private static float multiplier = 1f;

	#endregion

	#region Methods
	public void Popup(bool onlyVisually)
	{
		PopupRoutine(onlyVisually);
	}

	public void PopDown(float duration)
	{
		PopDownRoutine(duration);
	}

	public void Sink()
	{
		if(gameObject.activeInHierarchy)
			StartCoroutine(SinkRoutine(aliveTime));
	}

	public void SinkImmediately()
	{
		if(gameObject.activeInHierarchy)
			StartCoroutine(SinkRoutine(0f));
	}

	public void SinkObstacle(bool visually)
	{
		if(MyObstacle != null)
		{
			MyObstacle.Sink(visually);
		}
	}

	public void DestroyImmediately()
	{
		DestroyNow(0f);
	}

	public void DestroyNow(float delay)
	{
		IsDead = true;

		Destroy(delay);
	}

	public void TurnOffLights()
	{
		if(platformBaseObj != null)
		{
			platformBaseObj.LightsOffFlicker();
		}
	}

	public void SetSlippyToPlatform()
	{
		Slippy.Instance.ToggleFollowJumpPoint(this);
	}
	#endregion

	#region Co-Routines
	private void PopupRoutine(bool onlyVisually)
	{
		// With onlyVisually the same rise runs without OnPopupTweenComplete, so no obstacle,
		// currency or jumpable flag follows.
		if(!onlyVisually)
		{
			transform.DOMoveY(0f, popupTime)
						  .SetEase(popupEasing)
						  .OnComplete(OnPopupTweenComplete);
		} else
		{
			transform.DOMoveY(0f, popupTime)
						  .SetEase(popupEasing);
		}
	}

	private void PopDownRoutine(float duration)
	{


		transform.DOMoveY(endTargetPosition, duration)
					.SetEase(sinkEasing);
	}

	private System.Collections.IEnumerator SinkRoutine(float delay)
	{
		// Any positive delay waits aliveTime scaled by difficulty, not the delay itself: 1 s at
		// difficulty 100, 0.5 s at 200; zero just waits one frame.
		if(delay > 0f)
			yield return new WaitForSeconds(aliveTime / (DifficultyManager.Instance.CurrentDifficulty / 100f));
		else
			yield return null;

		switch(tweenTarget)
		{
			case TweenTarget.Position:
				// Sink duration also shrinks with difficulty: sinkTime 4 at difficulty 200 gives a
				// 2 s tween, after which OnSinkTweenComplete destroys the platform with a 2 s
				// delay.
				transform.DOMoveY(endTargetPosition, SinkTime / (DifficultyManager.Instance.CurrentDifficulty / 100f))
								 .SetEase(sinkEasing)
								 .OnComplete(OnSinkTweenComplete);
				break;

			case TweenTarget.Scale:

				break;

			case TweenTarget.All:

				break;
		}

		if(currency != null && currency.gameObject.activeInHierarchy)
		{
			currency.Sink(false);
		}

		var currentPlatformColor = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Platform;
		// tColor grows by deltaTime / SinkTime, so the fade to endColor takes about SinkTime
		// seconds whatever the difficulty; it is only reset in OnDisable, so a second sink resumes
		// where the first stopped.
		while(tColor < 1f)
		{
			render.material.color = Color.Lerp(currentPlatformColor, endColor, tColor);
			tColor += Time.deltaTime / SinkTime;


			yield return null;
		}
	}
	#endregion

	#region Events
	private void OnPopupTweenComplete()
	{
		// The first platform only becomes jumpable; it never gets an obstacle or currency.
		if(myIndex == 0)
		{
			IsJumpable = true;
			return;
		}

		// The spawner counts this down once per spawned platform; at zero or below an obstacle is
		// placed half a step ahead, 1.5 units with the default spacing of 3, and a new gap is
		// drawn.
		if(PlatformSpawner.Instance.NextAllowedObstacleIndex <= 0)
		{
			PlatformSpawner.Instance.ObstacleCount++;
			var obj = ObjectManager.Instance.Instantiate(ObstacleContainer.Instance.GetSpecificObstacle(0).gameObject, transform.position + (transform.forward * (PlatformSpawner.Instance.DistanceBetweenEach * 0.5f)), transform.rotation, false, "Obstacle");
			MyObstacle = obj.GetComponent<ObstacleWallOfDeath>();
			PlatformSpawner.Instance.Obstacles.Add(MyObstacle);
			MyObstacle.transform.parent = null;

			// Clamps score^0.11 to [1, 2]: a score of 100 gives about 1.66, and 1000 gives about
			// 2.14, clamped to 2.
			multiplier = Mathf.Min(Mathf.Max(Mathf.Pow(ScoreManager.Instance.GetScore(), 0.11f), 1), 2);

			// The value passed to the obstacle shrinks as difficulty grows: 0.6 at difficulty 100,
			// 0.4 at 150.
			MyObstacle.Setup(0.6f / (DifficultyManager.Instance.CurrentDifficulty / 100f));

			PlatformSpawner.Instance.GenerateRandomObstacleIndex();
		}

		if(SpawnCurrency)
		{
			var obj = ObjectManager.Instance.Instantiate(currencyPrefab.gameObject, JumpPoint.position + currencySpawnOffset, Quaternion.identity, false, "Currency");
			currency = obj.GetComponent<Currency>();
		}

		IsJumpable = true;
	}

	private void OnSinkTweenComplete()
	{
		DestroyNow(2f);
	}

	public void OnSlippyJump()
	{
		if(myIndex == 0 || myIndex == Slippy.Instance.ContinuedPlatformIndex)
			Sink();
	}

	public void OnSlippyLand()
	{
		// X and Z are tweened separately to 1.1 over 0.2 s, with the landingScaling curve shaping
		// the pulse.
		transform.DOScaleX(1.1f, 0.2f)
						.SetEase(landingScaling)
						.OnComplete(OnLandingScaleComplete);

		transform.DOScaleZ(1.1f, 0.2f)
						.SetEase(landingScaling)
						.OnComplete(OnLandingScaleComplete);

		SetSlippyToPlatform();
		// Sinks the obstacle and dims the base lights of the platform before this one, found by
		// myIndex - 1.
		PlatformSpawner.Instance.Platforms[myIndex - 1].SinkObstacle(true);
		PlatformSpawner.Instance.Platforms[myIndex - 1].TurnOffLights();

		ScoreManager.Instance.AddToScore();

		Sink();
	}

	private void OnLandingScaleComplete()
	{

	}

	public void SetStartColor()
	{
		render.material.color = SkinManager.Instance.GetCurrentTextureSkin().WorldSkin.Platform; ;
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawRay(transform.position + new Vector3(0, 1.0f, 0), (transform.forward * 3f));
	}

	#endregion

	#region Coroutines
	private System.Collections.IEnumerator DoFade(Color from, Color to, float duration)
	{
		// Starts writing a frame end later; at 60 fps with 0.3 s, t grows by about 0.056 per
		// frame, so the fade lasts about 18 frames.
		yield return new WaitForEndOfFrame();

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
