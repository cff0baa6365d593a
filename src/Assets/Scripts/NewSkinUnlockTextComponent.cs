/*
 * Slides two labels to x = 0 over 0.25 seconds with an overshooting ease when shown. When hidden,
 * it hides the line image and snaps the labels back to the positions recorded at Awake. Awake
 * records those positions before calling Hide, so Show and Hide rely on it having run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewSkinUnlockTextComponent : MonoBehaviour
{
    [SerializeField]
    private Image lineImg;
    [SerializeField]
    private Text topText;
    [SerializeField]
    private Text bottomText;

    private Vector2 topTextInitPos;
    private Vector2 bottomTextInitPos;

    private Vector2 topTextTargetPos;
    private Vector2 bottomTextTargetPos;

    private void Awake()
    {
        topTextInitPos = topText.rectTransform.anchoredPosition;
        topTextTargetPos = new Vector2(0, topTextInitPos.y);

        bottomTextInitPos = bottomText.rectTransform.anchoredPosition;
        bottomTextTargetPos = new Vector2(0, bottomTextInitPos.y);

        Hide();
    }

    public void Show()
    {
        // Running tweens are killed first, so a Show can interrupt a Hide or an earlier Show
        // without two moves fighting over the same transform.
        topText.rectTransform.DOKill();
        bottomText.rectTransform.DOKill();

        lineImg.enabled = true;
        topText.rectTransform.DOLocalMoveX(topTextTargetPos.x, 0.25f).SetEase(Ease.InOutBack);
        bottomText.rectTransform.DOLocalMoveX(topTextTargetPos.x, 0.25f).SetEase(Ease.InOutBack);
    }

    public void Hide()
    {
        topText.rectTransform.DOKill();
        bottomText.rectTransform.DOKill();

        lineImg.enabled = false;
        topText.rectTransform.anchoredPosition = topTextInitPos;
        bottomText.rectTransform.anchoredPosition = bottomTextInitPos;
    }
}
