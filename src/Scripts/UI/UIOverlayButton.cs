/*
 * Routes taps on one overlay button by the current game state, gated by AllowedToTap. From
 * MainMenu a tap starts a game, in InGame it opens the game-over panel once the player is dead,
 * and from GameOver it restarts and returns to the main menu. Entering a state adjusts the gate
 * and the overlay image, and entering GameOver blocks taps for 2 seconds. Other classes, such as
 * the continue menu, also set AllowedToTap while an ad is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;

public class UIOverlayButton : MonoBehaviour {

	public static UIOverlayButton Instance;

    [SerializeField] private Button overlayBtn;
	[SerializeField] private Image img;

    private bool allowedToTap = false;
    public bool AllowedToTap
    {
        get { return allowedToTap; }
        set { allowedToTap = value; }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
	{
		EventContainer.Instance.OnGamestateEnter += GameStateEnter;
	}

	void GameStateEnter(GameState state)
	{
		switch (state)
		{
			case GameState.MainMenu:
				img.enabled = true;
				break;
			case GameState.InGame:
                AllowedToTap = false;
                break;
			case GameState.Skin:
				img.enabled = false;
				break;
            case GameState.GameOver:
                StartCoroutine(DelayedAllowedToTap(2));
                break;
			default:
				break;
		}
	}

	public void OnTap()
	{
		if (!AllowedToTap)
            return;

        switch (EventContainer.Instance.CurrentState)
		{
			case GameState.MainMenu:
				(UIController.Instance.ActivePanel as UIMainMenu).OnTapToPlayTapped();
				UIController.Instance.ShowPanel(GameState.InGame);
                UIAudioController.Instance.PlayTapToPlaySound();
                // A best highscore of -1 is taken as no game played yet, which triggers the
                // first-game analytics event.
                if (ScoreManager.Instance.GetBestHighscore() == -1)
                {
                    GameAnalyticsController.Instance.LogCustomEvent("FirstGameStarted");
                }
                break;
			case GameState.InGame:
				if (Slippy.Instance.IsDead)
				{
					UIController.Instance.ShowPanel(GameState.GameOver);
				}
				break;
			case GameState.GameOver:
                UIAudioController.Instance.PlayGenericBackButtonSound();
                RestartManager.Instance.RestartGame();
                UIController.Instance.ShowPanel(GameState.MainMenu);
                break;
			default:
				break;
		}
	}

    IEnumerator DelayedAllowedToTap(float delay)
    {
        AllowedToTap = false;
        yield return new WaitForSeconds(delay);
        AllowedToTap = true;
    }
}
