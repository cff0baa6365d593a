/*
 * Animated number label. Show slides the text to x = 0. CountTo then tweens a float between two
 * values and writes it rounded, playing a tick on every change of the whole number and, if
 * enabled, a scale punch. Hide snaps the label back to the anchored position recorded in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyCounter : MonoBehaviour
{

    [SerializeField]
    private Text countText;
    [SerializeField]
    private float countDuration = 1;
    [SerializeField]
    private Ease countEase = Ease.Linear;
    [SerializeField]
    private bool doPunchScale = false;

    private Vector2 initAnchorPos;

    private int roundedValue;
    private int prevRoundedValue;

    public float CountDuration
    {
        get
        {
            return countDuration;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        initAnchorPos = countText.rectTransform.anchoredPosition;
    }

    public void SetupForShow(float count)
    {
        countText.text = count.ToString();
    }

    public void Show()
    {
        countText.rectTransform.DOAnchorPosX(0, 0.5f, false).SetEase(Ease.InOutBack);
    }

    public void Hide()
    {
        countText.rectTransform.anchoredPosition = initAnchorPos;
    }

    public void CountTo(float from, float to)
    {
        if(from == to)
        {
            return;
        }

        // Example: 10 to 13 over countDuration shows 10, 11, 12 and 13, ticking each time the
        // rounded value moves.
        DOTween.To(OnCountUpdated, from, to, CountDuration).SetEase(countEase);
    }

    private void OnCountUpdated(float newValue)
    {
        roundedValue = Mathf.RoundToInt(newValue);
        countText.text = roundedValue.ToString();

        // prevRoundedValue starts at 0 and persists between counts, so the first update of a new
        // count ticks whenever it differs from where the last count ended.
        if(roundedValue != prevRoundedValue)
        {
            if (doPunchScale)
            {
                // Completing the previous punch first returns the scale to its end state, so
                // punches do not stack.
                countText.rectTransform.DOKill(true);
                countText.rectTransform.DOScale(1.1f, 0.1f).SetLoops(2, LoopType.Yoyo);               
            }

            UIAudioController.Instance.PlayFillBarTickClip();
        }

        prevRoundedValue = roundedValue;
    }
}
