/*
 * Runs the game-over screen, which the UI controller is asked to show when the player character
 * dies. Show sets up two currency counters and, after a short delay, slides the score fields in.
 * When that slide ends, the panel decides whether to offer the skin button and the continue menu.
 * It then either plays the daily mission popup or counts the round's cubes into the total. The
 * popup's explode event drives a separate count for the mission reward. Hide returns every
 * animated element to its recorded start, so the next Show replays the same sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;
using DG.Tweening;

public class UIGameOver : UIPanel {

	[SerializeField]
	private Text scoreField;
	[SerializeField]
	private Text highscoreField;
	[SerializeField]
	private RectTransform unlockSkinBtnRectT;
	[SerializeField]
	private RectTransform mainMenuBtn;
	[SerializeField]
	private UIGameOverContinueMenu continueMenu;
	[SerializeField]
	private UICurrencyCounter currencyCounter;
	[SerializeField]
	private UICurrencyCounter currencyGainedCounter;
	[SerializeField]
	private UIMissionCompletePopup missionComplete;

	/// <summary>
	/// Wallet total before this round's cubes are added, as the main counter shows it when counting
	/// starts.
	/// </summary>
	private float currentCurrency;
	/// <summary>
	/// Cubes collected in the round just ended. SetupCurrentCurrency subtracts it, so
	/// SetupGainedCurrency must run first.
	/// </summary>
	private float gainedCurrency;

	private Vector2 scoreInitPos = new Vector2();
	private Vector2 highscoreInitPos = new Vector2();
	private Vector2 unlockSkinBtnInitPos = new Vector2();
	private Vector2 mainMenuBtnInitPos = new Vector2();

	protected override void Awake() {
		base.Awake();
		Initialize();
	}

	/// <summary>
	/// Records the serialized start positions before any tween moves them, so ResetUIElements can
	/// put them back.
	/// </summary>
	private void Initialize() {
		HideSkinButton();
		scoreInitPos = scoreField.rectTransform.anchoredPosition;
		highscoreInitPos = highscoreField.rectTransform.anchoredPosition;
		mainMenuBtnInitPos = mainMenuBtn.anchoredPosition;
	}

	protected override void Start() {
		base.Start();

		Slippy.Instance.OnDeath += OnSlippyDeath;
		missionComplete.OnExplode += OnStartExplode;
	}

	public override void Show() {
		base.Show();
		// Coming back from the reward state shows the full wallet total without the subtraction,
		// and OnScoreShown plays no count later.
		if(EventContainer.Instance.PreviousState != GameState.Reward) {
			SetupCurrencyCounters();
		}else {
			SetupCurrentCurrencyCounter(true);
		}
		StartCoroutine(DelayedShowScore(0.75f));
	}

	public override void Hide() {
		base.Hide();
		ResetUIElements();
	}

	private void SetupCurrencyCounters() {
		SetupGainedCurrency();
		SetupCurrentCurrency();
	}

	private void SetupCurrentCurrency() {
		// Example: the wallet holds 120 and the round collected 20, so the main counter starts at
		// 100 and the gained counter at 20.
		currentCurrency = SlippyWallet.Instance.GetTotalCubes() - gainedCurrency;
		currencyCounter.SetupForShow(currentCurrency);
	}

	private void SetupGainedCurrency() {
		gainedCurrency = ScoreManager.Instance.GCubesCollectedPrRound;
		currencyGainedCounter.SetupForShow(gainedCurrency);
	}

	public void SetGameOverScore() {
		scoreField.text = ScoreManager.Instance.CurrentScore.ToString();
	}

	public void SetHighscore() {
		highscoreField.text = ScoreManager.Instance.GetBestHighscore().ToString();
	}

	private void SetupCurrentCurrencyCounter(bool fromReward) {
		if(!fromReward) {
			currentCurrency = SlippyWallet.Instance.GetTotalCubes() - gainedCurrency;
			currencyCounter.SetupForShow(currentCurrency);
		} else {
			currentCurrency = SlippyWallet.Instance.GetTotalCubes();
			currencyCounter.SetupForShow(currentCurrency);
		}
	}

	private void OnSlippyDeath() {
		UIController.Instance.ShowPanel(GameState);
	}

	private void CountCurrencyCounters() {
		
		float targetSlipCoins = currentCurrency;
		// With the example above, the main counter counts from 100 to 120 while the gained counter
		// drains from 20 to 0.
		float targetGainedCurrency = currentCurrency + gainedCurrency;

		currencyCounter.CountTo(targetSlipCoins, targetGainedCurrency);
		currencyGainedCounter.CountTo(gainedCurrency, 0);
	}

	private void CountCurrencyCounter(float from, float to) {
		currencyCounter.CountTo(from, to);
	}

	private void HideCurrencyCounters() {
		currencyCounter.Hide();
		currencyGainedCounter.Hide();
	}

	private void ShowSkinButton() {
		unlockSkinBtnRectT.gameObject.SetActive(true);
		// Grows to 1.1 over 0.35 s, then OnShowSkinComplete takes over with an endless yoyo
		// between 1.1 and 1.
		unlockSkinBtnRectT.DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.OutSine).OnComplete(OnShowSkinComplete);
	}

	private void HideSkinButton() {
		// Kills the looping pulse first so a hidden button keeps no tween running, and zero scale
		// makes the next Show grow it from nothing.
		unlockSkinBtnRectT.DOKill();
		unlockSkinBtnRectT.gameObject.SetActive(false);
		unlockSkinBtnRectT.localScale = Vector3.zero;
	}

	private void ResetUIElements() {
		scoreField.rectTransform.anchoredPosition = scoreInitPos;
		highscoreField.rectTransform.anchoredPosition = highscoreInitPos;
		mainMenuBtn.DOKill();
		mainMenuBtn.anchoredPosition = mainMenuBtnInitPos;
		continueMenu.Hide();
		HideSkinButton();
		HideCurrencyCounters();
	}

	/// <summary>
	/// Waits, then slides both score fields to x = 0. Only the score field's tween triggers
	/// OnScoreShown when it completes.
	/// </summary>
	private IEnumerator DelayedShowScore(float seconds) {
		yield return new WaitForSeconds(seconds);
		scoreField.rectTransform.DOAnchorPosX(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(OnScoreShown);
		highscoreField.rectTransform.DOAnchorPosX(0, 0.5f).SetEase(Ease.InOutBack);
		currencyCounter.Show();
		currencyGainedCounter.Show();
		yield return new WaitForSeconds(seconds);
	}

	private void OnShowSkinComplete() {
		unlockSkinBtnRectT.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutFlash).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnScoreShown() {
		// The skin button shows when the player owns no skin yet, or when texture skins remain and
		// the wallet can pay the box price.
		if(!SkinManager.Instance.AnySkinsUnlocked()) {
			ShowSkinButton();
		} else if(SkinManager.Instance.AnyTextureSkinsLeft() && SlippyWallet.Instance.GetTotalCubes() >= SkinManager.Instance.SkinPriceBox) {
			ShowSkinButton();
		} else {
			HideSkinButton();
		}

		if(!Slippy.Instance.HasContinued) {
			continueMenu.Show();
		}

		// A newly unlocked mission hands counting over to the popup's explode event instead of
		// counting here.
		if(DailyMissionController.Instance.TryUnlockDailyMission()) {
			missionComplete.Show();
		} else {
			if(EventContainer.Instance.PreviousState != GameState.Reward) {
				CountCurrencyCounters();
			}
		}

		MainMenuButtonShow();
	}

	private void MainMenuButtonShow() {
		mainMenuBtn.DOAnchorPosY(0, 0.4f).SetEase(Ease.OutSine);
	}

	private void OnStartExplode() {
		// Counts the main counter up from its value by the mission reward. The follow-up coroutine
		// only starts if this panel is still active.
		CountCurrencyCounter(currentCurrency, currentCurrency + DailyMissionController.Instance.GetMissionReward());
		if(gameObject.activeInHierarchy)
			StartCoroutine(cCountCurrencyAfterMissionReward(currencyCounter.CountDuration + 0.5f));
	}

	private IEnumerator cCountCurrencyAfterMissionReward(float delay) {
		yield return new WaitForSeconds(delay);

		// Once the reward count plus half a second has passed, recomputes both counters from the
		// wallet and replays the normal round count.
		if(EventContainer.Instance.PreviousState != GameState.Reward) {
			SetupCurrencyCounters();
			CountCurrencyCounters();
		} else {
			SetupCurrentCurrencyCounter(true);
		}
	}
}
