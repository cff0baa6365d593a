/*
 * Animates a UIPanel in and out by tweening its anchored position, scale and CanvasGroup alpha,
 * each according to its own flag, and reports completion through TransitionDoneForward and
 * TransitionDoneBackward. Setup must be called with the panel before ActivateTransition. Each
 * enabled tween reports its own completion, so with two features enabled a done callback fires
 * twice; the backward path uses completed so that HideNoTransition runs once per hide. Turning
 * TransitionForward or TransitionBackward off makes the panel show or hide at once.
 */
using DG.Tweening;
using UnityEngine;

public class UIPanelTransitioner : MonoBehaviour {

	public System.Action TransitionDoneForward;
	public System.Action TransitionDoneBackward;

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

    bool completed = false;
	private UIPanel panel;

	public void Setup(UIPanel panel)
	{
		this.panel = panel;
	}

	public void ActivateTransition(bool forward)
	{
		// A running show is completed, a running hide is dropped (its end would hide the panel again)
		panel.RectT.DOKill(!forward);

		//Forward
		if (forward)
		{
			// With forward transitions off the panel appears instantly and TransitionDoneForward
			// is not raised.
			if (!TransitionForward)
				panel.ShowNoTransition();
			else
				ForwardTransition();
		}
		//Backward
		else
		{
			if (!TransitionBackward)
				panel.HideNoTransition();
			else
				BackwardTransition();
		}
	}

	void ForwardTransition()
	{
        if (TweenAnchorPosition)
		{
			// Each tween first snaps to its start value, so a transition always plays its full
			// range whatever state an earlier one left behind.
			panel.RectT.anchoredPosition = AnchorPosFrom;
			panel.RectT.DOAnchorPos(AnchorPosTo, AnchorPosDuration).SetEase(AnchorPosEase)
			.OnComplete(OnTransitionForwardComplete);
		}
		if (TweenRotation)
		{
			
		}
		if (TweenScale)
		{
			panel.RectT.localScale = ScaleFrom;
			panel.RectT.DOScale(ScaleTo, ScaleDuration).SetEase(ScaleEase)
		   .OnComplete(OnTransitionForwardComplete);
		}
		if (TweenAlpha)
		{
			if (AlphaDuration != 0)
			{
				OnAlphaValueChanged(AlphaFrom);
				// The alpha was just set to AlphaFrom, so the tween starts there; targeting RectT
				// lets the DOKill in ActivateTransition stop this tween along with the others.
				DOTween.To(OnAlphaValueChanged, panel.UiGroup.alpha, AlphaTo, AlphaDuration).SetTarget(panel.RectT)
				.OnComplete(OnTransitionForwardComplete);
			}
			else
			{
				// A zero duration applies the end alpha and completes synchronously instead of
				// starting a tween.
				OnAlphaValueChanged(AlphaTo);
				OnTransitionForwardComplete();
			}
		}
	}

	void BackwardTransition()
	{
        // Reset so that the first tween to finish this hide hides the panel; later ones only raise
        // the callback.
        completed = false;
		if (TweenAnchorPosition)
		{
			panel.RectT.anchoredPosition = AnchorPosTo;
			panel.RectT.DOAnchorPos(AnchorPosFrom, AnchorPosDuration).SetEase(AnchorPosEase)
			.OnComplete(OnTransitionBackwardComplete);
		}
		if (TweenRotation)
		{
			
		}
		if (TweenScale)
		{
			panel.RectT.localScale = ScaleTo;
			panel.RectT.DOScale(ScaleFrom, ScaleDuration).SetEase(ScaleEase)
		   .OnComplete(OnTransitionBackwardComplete);
		}
		if (TweenAlpha)
		{
			if (AlphaDuration != 0)
			{
				OnAlphaValueChanged(AlphaTo);
				DOTween.To(OnAlphaValueChanged, panel.UiGroup.alpha, AlphaFrom, AlphaDuration).SetTarget(panel.RectT)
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

        // With position and alpha both enabled, two completions arrive, but only the first calls
        // HideNoTransition.
        if (!completed)
        {
            completed = true;
            panel.HideNoTransition();
        }
	}

	void OnAlphaValueChanged(float value)
	{
        panel.UiGroup.alpha = value;
	}
}
