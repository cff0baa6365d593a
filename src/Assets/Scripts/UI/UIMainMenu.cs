/*
 * Main menu panel that shows the best highscore and cube count, starts a run on tap, and links to
 * achievements, leaderboards and rewarded video. Start subscribes to new highscores and to the end
 * of the transition, then asks the UI controller to show this panel after base Start has
 * registered it. Each Show resets the first platform and the camera. When returning from game
 * over, it also shows an interstitial and raises the game-ended event.
 */
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;
using DG.Tweening;
using DraraLix.Social;

public class UIMainMenu : UIPanel {
	[SerializeField]
	private Text highscoreField;
	[SerializeField]
	private Text gCubeField;
	[SerializeField]
	private Text gCubeFieldShop;
	[SerializeField]
	private Text tapToPlayField;
	[SerializeField]
	private UIRewardVideoButton videoRewardBtn;

	[SerializeField]
	private GameObject[] cheatButtons;

	protected override void Start() {
		base.Start();
		EventContainer.Instance.OnNewHighscore += NewHighscore;

		UpdateHighScore(ScoreManager.Instance.GetBestHighscore());

		SetupTapToPlay();
		transition.TransitionDoneForward += OnTransitionForwardDone;
		UIController.Instance.ShowPanel(this);
	}

	public override void Show() {
		base.Show();
		// The menu label and the shop label get the same total.
		UpdateGCubes(SlippyWallet.Instance.GetTotalCubes());
		PlatformSpawner.Instance.PopFirstPlatform();
		CameraFollower.Instance.ResetCamToPosition();

		if(EventContainer.Instance.PreviousState == GameState.GameOver) {
			AppodealController.Instance.Interstitials.ShowInterstitial();
			if(EventContainer.Instance.OnGameEnded != null)
				EventContainer.Instance.OnGameEnded();
		}
		videoRewardBtn.Show();
	}

	public override void Hide() {
		base.Hide();
		videoRewardBtn.Hide();
	}

	protected override void Update() {
		base.Update();
		// Pressing C flips each cheat button between active and inactive.
		if(Input.GetKeyDown(KeyCode.C)) {
			for(int i=0; i< cheatButtons.Length; i++) {
				cheatButtons[i].SetActive(!cheatButtons[i].activeInHierarchy);
			}
		}
	}

	private void NewHighscore(long score, string leaderboardId) {
		// The leaderboard id is not used here; only the score is displayed.
		UpdateHighScore(score);
	}

	public void UpdateHighScore(long score) {
		highscoreField.text = score.ToString();
	}

	public void UpdateGCubes(int value) {
		gCubeField.text = value.ToString();
		gCubeFieldShop.text = value.ToString();
	}

	public void AddGCubesCheat() {
		SlippyWallet.Instance.AddCubes(CurrencyType.Earned, 50);
	}

	public void OnTapToPlayTapped() {
		// Guards against starting a second run, or starting from any state other than the main
		// menu.
		if(!PlatformSpawner.Instance.GameStarted && EventContainer.Instance.CurrentState == GameState.MainMenu) {
			PlatformSpawner.Instance.StartGame();
		}
	}

	private void SetupTapToPlay() {
		tapToPlayField.rectTransform.DOScale(1.1f, 0.35f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnTransitionForwardDone() {
		// Overlay taps are allowed only once the menu's forward transition has finished.
		UIOverlayButton.Instance.AllowedToTap = true;
	}

	public void OnAchievementsButtonPressed() {
		AchievementManager.Instance.ShowAchievementsUI();
	}

	public void OnLeaderboardsButtonPressed() {
		LeaderboardManager.Instance.ShowLeaderboard();
	}

	public void OnVideoRewardButtonPressed(int amount) {
		AppodealController.Instance.RewardVideos.ShowRewardedVideo();
	}
}
