/*
 * Slides a RectTransform from origin to endPos each time the object is enabled, either once or
 * back and forth forever when doLoop is set; disabling kills the tween so the next enable restarts
 * from origin.
 */
using DG.Tweening;
using UnityEngine;

public class UIPositionTweener : MonoBehaviour
{
    [SerializeField] private Vector2 origin;
    [SerializeField] private Vector2 endPos;
    [SerializeField] private float duration = 1f;
    [SerializeField] private Ease easing;
    [SerializeField] private bool doLoop;
    private RectTransform rectT;

    public void Awake()
    {
        rectT = GetComponent<RectTransform>();
    }

    public void OnEnable()
    {
        rectT.anchoredPosition = origin;
        if (doLoop)
        {
            // A loop count of -1 with Yoyo ping-pongs between the two positions until the tween is
            // killed.
            rectT.DOAnchorPos(endPos, duration).SetEase(easing).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            rectT.DOAnchorPos(endPos, duration).SetEase(easing);
        }
    }

    public void OnDisable()
    {
        rectT.DOKill();
    }
}
