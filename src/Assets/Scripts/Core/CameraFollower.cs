/*
 * Singleton camera rig. Each LateUpdate it eases toward the target's X and Z position, with Y
 * forced to zero, plus followOffset. It shakes the camera through DOTween at three strengths and
 * snaps back to the position captured in Start whenever RestartManager reports a restart.
 * SetCameraToPos can turn following off or on for this rig and the floor follower together.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollower : MonoBehaviour {


	[SerializeField]
	private GameObject target;
	[SerializeField]
	private Vector3 followOffset;
	[SerializeField]
	private float followSmoothing = 8f;

	[SerializeField]
	private float shakeDuration = 0.2f;


	[SerializeField]
	private Camera cam;
	[SerializeField]
	private float strength;
	[SerializeField]
	private float randomness;
	[SerializeField]
	private int vibrato;
	[SerializeField]
	private bool fadeOut;

	public static CameraFollower Instance;
	private bool doFollowTarget = true;

	[SerializeField]
	private FollowTarget floorFollower;

	public void Awake()
	{
		Instance = this;
	}

	[SerializeField]
	private Vector3 startPos;

	public void Start()
	{
		startPos = transform.position;
		RestartManager.Instance.OnRestart += OnGameRestarted;
	}

	public void LateUpdate()
	{
		if(doFollowTarget)
		{
			if(target != null)
			{
				// Lerp with factor deltaTime × followSmoothing closes a fixed share of the
				// remaining gap each frame: at 60 fps with smoothing 8, that is about 8/60 ≈ 13%.
				transform.position = Vector3.Lerp(transform.position, new Vector3(target.transform.position.x, 0, target.transform.position.z) + followOffset, Time.deltaTime * followSmoothing);
			}
		}
	}

	public void ScreenShake(ShakeStrength strength, bool fadeOut = true)
	{
		switch(strength)
		{
			case ShakeStrength.Subtle:
				cam.DOShakePosition(0.3f, 0.11f, 4, 5f, fadeOut);
				break;
			case ShakeStrength.Medium:
				cam.DOShakePosition(0.4f, 0.25f, 12, 10f, fadeOut);
				break;
			case ShakeStrength.Extreme:
				// Extreme reads only the serialized fields, including this.fadeOut, so the fadeOut
				// argument affects only Subtle and Medium.
				cam.DOShakePosition(shakeDuration, this.strength, vibrato, randomness, this.fadeOut);
				break;
			default:
				break;
		}
	}

	public void SetCameraToPos(Vector3 pos, bool followTarget) {
	
		doFollowTarget = followTarget;
		floorFollower.SetFollow (followTarget);
		transform.position = pos;
	}

	private void OnGameRestarted()
	{
		ResetCamToPosition();
	}

	public void ResetCamToPosition()
	{
		transform.position = startPos;
	}
}
