/*
 * Runs the continue offer on the game-over screen. Show slides in an ad button, and also a cube
 * button if the wallet holds enough cubes. Either path ends in InitiateContinue, which raises
 * OnContinueInitiated and then calls Hide. Paying with cubes continues at once. An ad only sets
 * rewarded when its completion event arrives in GameOver state, and the continue itself runs in
 * OnApplicationPause once the app resumes. Hide snaps both buttons back to their cached X and
 * clears rewarded, so one reward buys one continue. Overlay taps are blocked while an ad is open
 * and opened again on completion, load failure or resume.
 */
using UnityEngine;
using DraraLix.Core;
using DG.Tweening;

public class UIGameOverContinueMenu : MonoBehaviour
{
	[SerializeField] private RectTransform continueAdRect;
	[SerializeField] private RectTransform continueGCubeRect;
	[SerializeField] private float moveInDuration = .25f;
	[SerializeField] private Ease moveInEase = Ease.OutBack;
	[SerializeField] private int gCubeRetryCost = 5;

	/// <summary>
	/// Set when a reward ad completes during GameOver; OnApplicationPause reads it on resume and
	/// Hide clears it.
	/// </summary>
	private bool rewarded = false;

	private float continueAdInitX;
	private float continueGCubeInitX;

	public static bool justSeenRewardAd = false;
    
    private void Awake()
	{
		// Starting X positions are cached before any tween runs so that Hide can put both buttons
		// back.
		continueAdInitX = continueAdRect.anchoredPosition.x;
		continueGCubeInitX = continueGCubeRect.anchoredPosition.x;
	}
                  
	void Start()
	{
		EventContainer.Instance.OnRewardAdComplete += RewardAdComplete;
		EventContainer.Instance.OnRewardAdFailedLoad += RewardAdFailedLoad;
	}

	public void Show()
	{
		justSeenRewardAd = false;
		continueAdRect.DOLocalMoveX(0, moveInDuration).SetEase(moveInEase);
		// With the default cost of 5, a wallet of 4 leaves the cube button at its starting
		// position.
		if (SlippyWallet.Instance.GetTotalCubes() >= gCubeRetryCost)
		{
			continueGCubeRect.DOLocalMoveX(0, moveInDuration).SetEase(moveInEase);
		}
	}

	public void Hide()
	{
		continueAdRect.DOKill();
		continueGCubeRect.DOKill();

		continueAdRect.anchoredPosition = new Vector2(continueAdInitX, continueAdRect.anchoredPosition.y);
		continueGCubeRect.anchoredPosition = new Vector2(continueGCubeInitX, continueGCubeRect.anchoredPosition.y);
		rewarded = false;
	}

    public void OnContinueAdClicked()
	{
		// Taps stay blocked until the ad completes, fails to load, or the app resumes in GameOver.
		UIOverlayButton.Instance.AllowedToTap = false;
		AppodealController.Instance.RewardVideos.ShowRewardedVideo();
    }

    public void OnContinueGCubeClicked()
	{
		if (SlippyWallet.Instance.GetTotalCubes() >= gCubeRetryCost)
		{
			SlippyWallet.Instance.SubtractCubes(SpendType.Continue, gCubeRetryCost);
			InitiateContinue();
		}
    }

	private void InitiateContinue()
	{
		if(EventContainer.Instance.OnContinueInitiated != null)
			EventContainer.Instance.OnContinueInitiated();
		
		Hide();
	}

	private void RewardAdComplete(int reward)
	{
		if (EventContainer.Instance.CurrentState == GameState.GameOver)
		{
			rewarded = true;
			UIOverlayButton.Instance.AllowedToTap = true;
			justSeenRewardAd = true;
		}
	}

	private void RewardAdFailedLoad()
	{
		if (EventContainer.Instance.CurrentState == GameState.GameOver)
		{
			UIOverlayButton.Instance.AllowedToTap = true;
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			LoadingScreen.Instance.SetLoading(false);
			
			// Any resume lands here, not only one after an ad; without a reward the buttons are
			// reset by Hide.
			if (rewarded)
			{
				InitiateContinue();
			}
			else
			{
				if (EventContainer.Instance.CurrentState == GameState.GameOver)
				{
					UIOverlayButton.Instance.AllowedToTap = true;
				}
				Hide();
			}
		}
	}
}
