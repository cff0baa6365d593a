/*
 * Pops a RectTransform in on every enable by setting it to onEnableScale and tweening to unit
 * scale over duration; disabling kills the tween and leaves the scale where it stopped until the
 * next enable resets it.
 */
using UnityEngine;
using DG.Tweening;

public class UIScaleTweener : MonoBehaviour
{
    [SerializeField] private Vector3 onEnableScale = new Vector3(1.5F, 1.5F, 0F);
    [SerializeField] private float duration = 1f;
    [SerializeField] private Ease easing;
    private RectTransform rectT;

    public void Awake()
    {
        rectT = GetComponent<RectTransform>();
    }

    public void OnEnable()
    {
        rectT.localScale = onEnableScale;
        rectT.DOScale(Vector3.one, duration).SetEase(easing);
    }

    public void OnDisable()
    {
        rectT.DOKill();
    }
}
