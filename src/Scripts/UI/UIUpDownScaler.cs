/*
 * Pulses a RectTransform between unit scale and 1.1, taking 0.35 s per half-cycle, while the
 * object is enabled; StopScaling kills the loop and restores unit scale, and both methods are
 * public for manual use.
 */
using UnityEngine;
using DG.Tweening;

public class UIUpDownScaler : MonoBehaviour
{

	[SerializeField]
	RectTransform target;

	Vector3 initScale;

	void Awake () {
		initScale = Vector3.one;
	}
	
	void OnEnable () {
		StartScaling();
	}

	void OnDisable()
	{
		StopScaling();
	}

	public void StartScaling()
	{
		target.localScale = initScale;
		target.DOScale(1.1f, .35f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
	}
	
	public void StopScaling()
	{
		target.DOKill();
		target.localScale = initScale;
	}
}
