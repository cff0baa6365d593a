/*
 * Counts jumps per round and times how long the player survives, posting both to leaderboards: the
 * survival time when Slippy dies and the jump count when the game ends.
 */
using UnityEngine;
using DraraLix.Core;
using DraraLix.Social;
using System.Diagnostics;

public class PlayerStatTracker : MonoBehaviour
{

	#region Reference Variables
	public static PlayerStatTracker Instance;

	#endregion

	#region My Variables

	[SerializeField]
	[ReadOnly]
	private int jumpsPrRound;

	public int JumpsPrRound
	{
		get { return jumpsPrRound; }
		private set { jumpsPrRound = value; }
	}

	#endregion

	#region Internal Variables

	private Stopwatch stopWatch;

	#endregion
	#region Callbacks
	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		Slippy.Instance.OnDeath += Death;
		EventContainer.Instance.OnGameEnded += GameEnded;
	}

	private void GameEnded()
	{
		ResetJumpStat();
	}

	private void Death()
	{
		StopTimer();
	}

	#endregion

	#region Methods

	public void StartTimer()
	{
		// Each call replaces the stopwatch, so timing restarts from zero.
		stopWatch = new Stopwatch();
		stopWatch.Start();
	}

	public void StopTimer()
	{
		if(stopWatch != null)
		{
			stopWatch.Stop();
			// The cast truncates elapsed seconds, so 12.9 s posts 12; the stopwatch is then
			// cleared, so a second stop posts nothing until StartTimer runs again.
			LeaderboardManager.Instance.PostScore((long)stopWatch.Elapsed.TotalSeconds, "YOUR_SURVIVED_TIME_LEADERBOARD_ID");
			stopWatch = null;
		}
	}



	public void AddToJumpStat()
	{
		jumpsPrRound++;

		StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 1);

		StatTrackerController.Instance.AddToStat(PlayerStat.JumpSession, 1);
	}

	public void ResetJumpStat()
	{
		// Posts the round's total, then zeroes it for the next round.
		LeaderboardManager.Instance.PostScore(jumpsPrRound, "YOUR_MOST_JUMPS_LEADERBOARD_ID");

		jumpsPrRound = 0;
	}
	#endregion

	#region Co-Routines
	#endregion

	#region Events
	#endregion

	#region Coroutines
	#endregion

	#region Editor Callbacks
	#endregion

}
