/*
 * Progress bar that shows gained currency. SetupValues draws the starting value, and Show slides
 * the bar in. When the slide ends, OnBarReady tweens the fill by the stored increment and raises
 * OnFillBarReady. Values are held as currency × 0.01 and the image fill is half of that, so 200
 * currency fills the bar. Every update also rewrites the counter text and moves the counter marker
 * along the outline.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIFillBar : MonoBehaviour
{
    public System.Action OnFillBarReady;

    [SerializeField]
    private float moveInDuration = 0.5f;
    [SerializeField]
    private Ease moveInEase = Ease.OutBack;
    [SerializeField]
    private float fillDuration = 0.5f;
    [SerializeField]
    private Ease fillEase = Ease.OutSine;
    [SerializeField]
    private Vector2 targetPos;
    [SerializeField]
    private RectTransform barOutline;
    [SerializeField]
    private Image gCubeFill;
    [SerializeField]
    private Image gCuberCounter;
    [SerializeField]
    private Text gCubeCounterTextField;

    private RectTransform rectT;
    private Vector2 initPos;

    private int prevRoundedInt;

    private float increment;
    private float from;

    // Use this for initialization
    private void Awake()
    {
        Setup();
    }

    void Setup()
    {
        rectT = GetComponent<RectTransform>();

        initPos = rectT.anchoredPosition;
    }

    public void SetupValues(int fromCurrency, int toCurrency)
    {
        // Example: 50 to 120 gives from 0.5 and increment 0.7. The bar starts at fillAmount 0.25
        // showing 50 and ends at 0.6 showing 120.
        from = fromCurrency * 0.01f;

        float to = toCurrency * 0.01f;

        increment = to - from;

        SetBarValue(from);
    }

    public void Show()
    {
        rectT.anchoredPosition = initPos;

        rectT.DOLocalMoveY(targetPos.y, moveInDuration, false).SetEase(moveInEase).OnComplete(OnBarReady);
    }

    private void OnBarReady()
    {
        FillBar(increment);

        // Raised as the fill tween starts, not when it finishes.
        if (OnFillBarReady != null)
        {
            OnFillBarReady();
        }
    }

    public void Hide()
    {
        rectT.DOKill();
        rectT.anchoredPosition = initPos;
    }

    private void SetBarValue(float amount)
    {
        OnFillValueUpdated(amount);
    }

    public void FillBar(float amount)
    {
        // Always starts from the value given to SetupValues, not from the fill currently drawn.
        float from = this.from;

        float to = from + amount;

        DOTween.To(OnFillValueUpdated, from, to, fillDuration).SetEase(fillEase);
    }

    private void OnFillValueUpdated(float newValue)
    {
        gCubeFill.fillAmount = newValue * 0.5f;

        UpdateCounter(newValue);
    }

    private void UpdateCounter(float newValue)
    {
        int rounded = Mathf.RoundToInt(newValue * 100);

        gCubeCounterTextField.text = rounded.ToString();

        if(rounded != prevRoundedInt)
        {
            UIAudioController.Instance.PlayFillBarTickClip();
        }

        // Image clamps fillAmount to 0–1, so past 200 the marker stops at x = outline width while
        // the text keeps counting.
        gCuberCounter.rectTransform.anchoredPosition = new Vector2(barOutline.sizeDelta.x * (gCubeFill.fillAmount), gCuberCounter.rectTransform.anchoredPosition.y);

        prevRoundedInt = rounded;
    } 
}
