/*
 * Shows the live score and combo during play and, once the forward transition finishes, the daily
 * mission progress. Show refreshes the score and subscribes a one-shot handler to the
 * transitioner. A continue event reopens this panel through the UI controller.
 */
using UnityEngine;
using DraraLix.Core;
using UnityEngine.UI;
using DG.Tweening;


public class UIInGame : UIPanel {

    [SerializeField]
    private Text scoreField;
    [SerializeField]
    private Text comboField;
    [SerializeField]
    private GameObject comboTimerObj;
    [SerializeField]
    private Image comboSlider;
    [SerializeField]
    private Color maxComboColor;
    [SerializeField]
    private UIInGameProgressionMenu progressionMenu;

    public Image ComboSlider { get { return comboSlider; } set { comboSlider = value; } }

    private Color startColor;

    protected override void Start() {
        base.Start();
        // Remembers the inspector colour of the combo text so ResetMaxComboColor can restore it.
        startColor = comboField.color;

        EventContainer.Instance.OnContinueInitiated += ContinueInitiated;
    }

    private void ForwardTransitionDone() {
        // Progress appears only for an unfinished mission, and only after the tutorial is done or
        // on any run but the first.
        if(!DailyMissionController.Instance.IsDailyMissionCompleted() && (EventContainer.Instance.TutorialComplete || !EventContainer.Instance.FirstTimePlaying)) {
            progressionMenu.Show(DailyMissionController.Instance.GetCurrentProgress(), DailyMissionController.Instance.GetMissionCompletionAmount());
        }

        // Unsubscribes itself, so the handler added by a Show fires once.
        transition.TransitionDoneForward -= ForwardTransitionDone;
    }

    public override void Hide() {
        base.Hide();
        progressionMenu.Hide();
    }

    public override void Show() {
        base.Show();
        UpdateScorePool(ScoreManager.Instance.CurrentScore);
        transition.TransitionDoneForward += ForwardTransitionDone;
    }

    public void UpdateScorePool(int currentScore) {
        // Punch effect: scales to 1.2 over 0.1 s and yoyos back, about 0.2 s in all, while the new
        // text is set at once.
        scoreField.rectTransform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Flash);
        scoreField.text = currentScore.ToString();
    }

    public void UpdateCombo(int combo) {
        comboField.rectTransform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Flash);
        // A combo of 3 reads "3x".
        comboField.text = combo + "x";
    }

    public void UpdateComboSlider(float value) {
        comboSlider.fillAmount = value;
    }

    public void SetMaxComboColor() {
        comboField.color = maxComboColor;
    }

    public void ResetMaxComboColor() {
        comboField.color = startColor;
    }

    private void ContinueInitiated() {
        UIController.Instance.ShowPanel(this);
    }
}
