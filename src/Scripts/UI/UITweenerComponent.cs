/*
 * Plays show and hide transitions on its own target RectTransform and CanvasGroup, and hiding here
 * means alpha 0. ActivateTransition completes any running tween on target first. It then either
 * sets alpha straight to 1 or 0, or plays the enabled position, scale and alpha tweens. Each
 * finished tween raises the matching done callback, and on the way back the first one also forces
 * alpha to 0.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UITweenerComponent : MonoBehaviour
{
	public System.Action TransitionDoneForward;
	public System.Action TransitionDoneBackward;

	[SerializeField] private RectTransform target;
	[SerializeField] private CanvasGroup uiGroup;

	public bool TransitionForward = true;
	public bool TransitionBackward = true;

	[Header("Position")]
	public bool TweenAnchorPosition;
	public Vector2 AnchorPosFrom;
	public Vector2 AnchorPosTo;
	public Ease AnchorPosEase;
	public float AnchorPosDuration;

	[Header("Rotation")]
	public bool TweenRotation;
	public Vector3 RotFrom;
	public Vector3 RotTo;
	public Ease RotEase;
	public float RotDuration;

	[Header("Scale")]
	public bool TweenScale;
	public Vector3 ScaleFrom;
	public Vector3 ScaleTo;
	public Ease ScaleEase;
	public float ScaleDuration;

	[Header("Alpha")]
	public bool TweenAlpha;
	public float AlphaFrom;
	public float AlphaTo;
	public Ease AlphaEase;
	public float AlphaDuration;

	private bool completed;

	public void ActivateTransition(bool forward)
	{
		// Completing a running tween rather than dropping it fires its OnComplete, so an
		// interrupted hide still sets alpha to 0 before a show starts.
		target.DOKill(true);
		
		//Forward
		if (forward)
		{
			// Without a forward transition only alpha changes, and TransitionDoneForward is not
			// raised.
			if (!TransitionForward)
				uiGroup.alpha = 1;
			else
				ForwardTransition();
		}
		//Backward
		else
		{
			if (!TransitionBackward)
				uiGroup.alpha = 0;
			else
				BackwardTransition();
		}
	}

	void ForwardTransition()
	{
		if (TweenAnchorPosition)
		{
			target.anchoredPosition = AnchorPosFrom;
			target.DOAnchorPos(AnchorPosTo, AnchorPosDuration).SetEase(AnchorPosEase)
				.OnComplete(OnTransitionForwardComplete);
		}
		if (TweenRotation)
		{
			
		}
		if (TweenScale)
		{
			target.localScale = ScaleFrom;
			target.DOScale(ScaleTo, ScaleDuration).SetEase(ScaleEase)
				.OnComplete(OnTransitionForwardComplete);
		}
		if (TweenAlpha)
		{
			if (AlphaDuration != 0)
			{
				OnAlphaValueChanged(AlphaFrom);
				// Alpha was just set to AlphaFrom, so that is the start value; SetTarget(target)
				// lets the DOKill in ActivateTransition reach this tween too.
				DOTween.To(OnAlphaValueChanged, uiGroup.alpha, AlphaTo, AlphaDuration).SetTarget(target)
					.OnComplete(OnTransitionForwardComplete);
			}
			else
			{
				OnAlphaValueChanged(AlphaTo);
				OnTransitionForwardComplete();
			}
		}
	}

	void BackwardTransition()
	{
		// Cleared here so that exactly one alpha reset happens per hide, however many tweens
		// finish.
		completed = false;
		
		if (TweenAnchorPosition)
		{
			target.anchoredPosition = AnchorPosTo;
			target.DOAnchorPos(AnchorPosFrom, AnchorPosDuration).SetEase(AnchorPosEase)
				.OnComplete(OnTransitionBackwardComplete);
		}
		if (TweenRotation)
		{
			
		}
		if (TweenScale)
		{
			target.localScale = ScaleTo;
			target.DOScale(ScaleFrom, ScaleDuration).SetEase(ScaleEase)
				.OnComplete(OnTransitionBackwardComplete);
		}
		if (TweenAlpha)
		{
			if (AlphaDuration != 0)
			{
				OnAlphaValueChanged(AlphaTo);
				DOTween.To(OnAlphaValueChanged, uiGroup.alpha, AlphaFrom, AlphaDuration).SetTarget(target)
					.OnComplete(OnTransitionBackwardComplete);
			}
			else
			{
				OnAlphaValueChanged(AlphaFrom);
				OnTransitionBackwardComplete();
			}
		}
	}

	void OnTransitionForwardComplete()
	{
		if (TransitionDoneForward != null)
			TransitionDoneForward();
	}

	void OnTransitionBackwardComplete()
	{
		if (TransitionDoneBackward != null)
			TransitionDoneBackward();

		// With position and scale both enabled, two completions arrive; only the first sets alpha
		// to 0, though TransitionDoneBackward is raised for both.
		if (!completed)
		{
			completed = true;
			uiGroup.alpha = 0;
		}
	}

	void OnAlphaValueChanged(float value)
	{
		uiGroup.alpha = value;
	}
}
