/*
 * Slides a UI element to a set anchored position with easing on TweenIn, and snaps it straight
 * back to the position recorded in Awake on TweenOut. Both first kill any tween running on the
 * element.
 */
using UnityEngine;
using DG.Tweening;

public class TweenUIComponent : MonoBehaviour
{
    [SerializeField] private RectTransform target;
    [SerializeField] private Vector2 targetAnchoredLocalPos;
    [SerializeField] private Ease easing = Ease.InOutBack;
    [SerializeField] private float duration = 0.5f;

    private Vector2 initAnchorPos;

    private void Awake()
    {
        initAnchorPos = target.anchoredPosition;
    }

    public void TweenIn()
    {
        target.DOKill();
        target.DOAnchorPos(targetAnchoredLocalPos, duration).SetEase(easing);
    }

    public void TweenOut()
    {
        target.DOKill();
        target.anchoredPosition = initAnchorPos;
    }
}
