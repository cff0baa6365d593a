/*
 * Gives a button a quick pulse: each click scales the target to scaleTarget and back, 0.05 s each
 * way by default.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DraraLix.Core;

public class UIScaleOnClick : MonoBehaviour
{
    [SerializeField] private RectTransform targetRectT;

    [SerializeField] private Button btn;
    [SerializeField] private float scaleTarget = 1.3f;
    [SerializeField] private float duration = .05f;

    public void Awake()
    {
        btn.onClick.AddListener(() => { OnBtnClicked(); });
    }

    private void OnBtnClicked()
    {
        // Completing the previous pulse first returns the scale to its end value, the starting
        // size, before a new pulse begins.
        targetRectT.DOKill(true);
        targetRectT.DOScale(scaleTarget, duration).SetLoops(2, LoopType.Yoyo);
    }

}
