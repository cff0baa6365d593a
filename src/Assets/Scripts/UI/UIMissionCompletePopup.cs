/*
 * Animates the mission-complete badge. It slides the badge to a target spot, shakes it, and pops
 * it to double size, raising OnExplode as the pop starts. It then returns the badge to its resting
 * position.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DraraLix.Core;

public class UIMissionCompletePopup : MonoBehaviour {

	[SerializeField]
	private Image missionCompleteImg;

	[SerializeField]
	private Vector2 missionCompleteTargetPos;
	[SerializeField]
	private float shakeDuration = 0.8f;

	private Vector2 missionCompleteInitPos;

	public System.Action OnExplode;

	protected void Awake() {
		// Resting position is read once so OnMissionScaled can slide the badge back.
		missionCompleteInitPos = missionCompleteImg.rectTransform.anchoredPosition;
	}

	public void Show() {
		ShowMissionComplete();
	}

	private void ShowMissionComplete() {
		missionCompleteImg.rectTransform.DOAnchorPos(missionCompleteTargetPos, 0.5f).SetEase(Ease.OutBack).OnComplete(OnMissionCompleteMoved);
	}

	private void OnMissionCompleteMoved() {
		Sequence mySequence = DOTween.Sequence();
		// Position shake, shrink to 0.95 and rotation shake run together for shakeDuration. After
		// that comes a 0.16 s pop to scale 2 and back.
		mySequence.Append(missionCompleteImg.rectTransform.DOShakeAnchorPos(shakeDuration, 5, 25, 50).SetEase(Ease.OutSine))
			.Join(missionCompleteImg.rectTransform.DOScale(0.95f, shakeDuration).SetEase(Ease.OutSine))
			.Join(missionCompleteImg.rectTransform.DOShakeRotation(shakeDuration, new Vector3(0, 0, 5), 25, 50).SetEase(Ease.OutSine))
			.SetDelay(0.1f)
			.Append(missionCompleteImg.rectTransform.DOScale(2f, 0.08f).SetLoops(2, LoopType.Yoyo).OnStart(OnMissionStartScale).OnComplete(OnMissionScaled));
	}

	private void OnMissionStartScale() {
		if(OnExplode != null)
			OnExplode();
	}

	private void OnMissionScaled() {
		// Returns to rest after a one-second pause.
		missionCompleteImg.rectTransform.DOAnchorPos(missionCompleteInitPos, 0.5f).SetEase(Ease.OutBack).SetDelay(1);
	}
}
