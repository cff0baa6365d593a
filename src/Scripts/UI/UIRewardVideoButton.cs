/*
 * Offers a reward-video button on every roundRateToShow-th round, at most once until the next game
 * starts. Show subscribes to state and ad events. A completed ad in Reward state hides the button
 * and sets shown, and entering InGame clears shown and drops the state subscription.
 */
using UnityEngine;
using DraraLix.Core;

public class UIRewardVideoButton : MonoBehaviour {
    [SerializeField] private int[] roundsToShow;
    private bool shown = false;
    [SerializeField] private int roundRateToShow = 4;

	void Start()
	{
		Hide();
	}

    private void GameStateEnter(GameState state)
    {
        if (state == GameState.InGame)
        {
            shown = false;
            EventContainer.Instance.OnGamestateEnter -= GameStateEnter;
        }
    }

    public void Show()
    {
        if (ContainsRound(StatTrackerController.Instance.GetStat(PlayerStat.CurrentRound)) && !shown)
        {
            EventContainer.Instance.OnGamestateEnter += GameStateEnter;
            EventContainer.Instance.OnRewardAdComplete += OnRewardAdComplete;
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        EventContainer.Instance.OnRewardAdComplete -= OnRewardAdComplete;
        gameObject.SetActive(false);
    }

    void OnRewardAdComplete(int rewardAmount)
    {
        if (EventContainer.Instance.CurrentState == GameState.Reward)
        {
            Hide();
            shown = true;
        }
    }

    bool ContainsRound(int currentRound)
    {
        // With the default rate 4, rounds 4 and 8 qualify while 0 and 6 do not; a rate of 0 would
        // throw DivideByZeroException.
        return (currentRound % roundRateToShow == 0 && currentRound != 0);
    }
}
