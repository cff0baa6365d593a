/*
 * Keeps daily and per-game counts of score, jumps and currency, plus a round counter. It checks
 * the stat chosen by the daily mission against rising thresholds to show an in-game progress
 * popup. Events from EventContainer drive it: a new daily mission resets everything, a game start
 * resets the session counts, and entering the main menu from game over saves. Only the daily
 * totals and thresholdIndex are stored in PlayerPrefs; session counts and currentRound stay in
 * memory.
 */
using DG.Tweening;
using UnityEngine;

namespace DraraLix.Core
{
    public class StatTrackerController : MonoBehaviour
    {
        /// <summary>
        /// Assigned unconditionally in Awake, so a later instance replaces an earlier one.
        /// </summary>
        public static StatTrackerController Instance;

        [ReadOnly]
        [SerializeField]
        private int scoreTotalToday;
        [ReadOnly]
        [SerializeField]
        private int scoreSession;
        [ReadOnly]
        [SerializeField]
        private int jumpsTotalToday;
        [ReadOnly]
        [SerializeField]
        private int jumpsSession;
        [ReadOnly]
        [SerializeField]
        private int currencyTotalToday;
        [ReadOnly]
        [SerializeField]
        private int currencySession;
        [ReadOnly]
        [SerializeField]
        private int currentRound;

        [ReadOnly]
        [SerializeField]
        private PlayerStat todaysTrackedStat;
        public PlayerStat TodaysTrackedStat
        {
            get => todaysTrackedStat;
        }

        private int currentStat;
        /// <summary>
        /// Multiplier for the popup threshold: the popup fires at threshold × 1, then × 2, and so
        /// on. The value is saved under its own PlayerPrefs key.
        /// </summary>
        private int thresholdIndex = 1;

        private void Awake()
        {
            Instance = this;
            // EventContainer.Instance must already be set when this Awake runs.
            EventContainer.Instance.OnNewDailyMission += NewDailyMission;
            EventContainer.Instance.OnDailyMissionSelected += DailyMissionSelected;
            EventContainer.Instance.OnGameStart += GameStarted;
            EventContainer.Instance.OnGamestateEnter += GameStateEnter;
            thresholdIndex = PlayerPrefs.GetInt("NJGNTRRTHN", 1);
            LoadSavedStats();
        }

        private void GameStateEnter(GameState newState)
        {
            switch (newState)
            {
                case GameState.MainMenu:
                    // Saves only when the main menu is entered straight from GameOver; other ways
                    // into the main menu write nothing here.
                    if (EventContainer.Instance.PreviousState == GameState.GameOver)
                    {
                        SaveStats();
                    }
                    break;
            }
        }

        private void GameStarted()
        {
            ResetSpecificStat(PlayerStat.CurrencySession);
            ResetSpecificStat(PlayerStat.JumpSession);
            ResetSpecificStat(PlayerStat.ScoreSession);
            // currentRound counts games started since launch. It is never saved or reset, and
            // AddToStat and SetStat have no case for it.
            currentRound++;
            // For a session mission the threshold steps restart with each game, since the session
            // counts were just zeroed.
            if (DailyMissionController.Instance.IsSessionMission())
            {
                thresholdIndex = 1;
                PlayerPrefs.SetInt("NJGNTRRTHN", thresholdIndex);
            }
        }

        public int GetStat(PlayerStat stat)
        {
            switch (stat)
            {
                case PlayerStat.ScoreTotalToday:
                    return scoreTotalToday;
                case PlayerStat.ScoreSession:
                    return scoreSession;
                case PlayerStat.JumpsTotalToday:
                    return jumpsTotalToday;
                case PlayerStat.JumpSession:
                    return jumpsSession;
                case PlayerStat.CurrencyTotalToday:
                    return currencyTotalToday;
                case PlayerStat.CurrencySession:
                    return currencySession;
                case PlayerStat.CurrentRound:
                    return currentRound;
                default:
                    return 0;
            }
        }

        public void AddToStat(PlayerStat stat, int amount)
        {
            // Stats without a case here, such as CurrentRound, are not changed, but the popup
            // check below still runs if that stat is the tracked one.
            switch (stat)
            {
                case PlayerStat.ScoreTotalToday:
                    scoreTotalToday += amount;
                    break;
                case PlayerStat.ScoreSession:
                    scoreSession += amount;
                    break;
                case PlayerStat.JumpsTotalToday:
                    jumpsTotalToday += amount;
                    break;
                case PlayerStat.JumpSession:
                    jumpsSession += amount;
                    break;
                case PlayerStat.CurrencyTotalToday:
                    currencyTotalToday += amount;
                    break;
                case PlayerStat.CurrencySession:
                    currencySession += amount;
                    break;
            }
            // Only changes to the tracked stat can raise the popup; e.g. adding jumps does nothing
            // when today's mission tracks score.
            if (stat == TodaysTrackedStat)
            {
                CheckForTrackingPopup(TodaysTrackedStat);
            }
        }

        public void SetStat(PlayerStat stat, int value)
        {
            switch (stat)
            {
                case PlayerStat.ScoreTotalToday:
                    scoreTotalToday = value;
                    break;
                case PlayerStat.ScoreSession:
                    scoreSession = value;
                    break;
                case PlayerStat.JumpsTotalToday:
                    jumpsTotalToday = value;
                    break;
                case PlayerStat.JumpSession:
                    jumpsSession = value;
                    break;
                case PlayerStat.CurrencyTotalToday:
                    currencyTotalToday = value;
                    break;
                case PlayerStat.CurrencySession:
                    currencySession = value;
                    break;
            }
            if (stat == TodaysTrackedStat)
            {
                CheckForTrackingPopup(TodaysTrackedStat);
            }
        }

        private void CheckForTrackingPopup(PlayerStat statToCompare)
        {
            currentStat = GetStat(statToCompare);

            if (DailyMissionController.Instance.GetIsCompleted())
            {
                return;
            }

            // Example: threshold 50, completion 200, thresholdIndex 1. Once the stat reaches 50,
            // the popup shows 50 of 200 and thresholdIndex becomes 2, so the next popup waits for
            // 100. Past 200 no popup fires. Only one step advances per call, so a jump from 40 to
            // 130 shows 50 now and 100 on the next change.
            if (currentStat >= (DailyMissionController.Instance.GetCurrentMission().ProgressionPopupThreshold * thresholdIndex) && currentStat <= DailyMissionController.Instance.GetMissionCompletionAmount())
            {
                UIInGameProgressionMenu.Instance.Show(DailyMissionController.Instance.GetCurrentMission().ProgressionPopupThreshold * thresholdIndex, DailyMissionController.Instance.GetMissionCompletionAmount());
                thresholdIndex++;
                PlayerPrefs.SetInt("NJGNTRRTHN", thresholdIndex);
            }
        }

        private void NewDailyMission(DailyMission obj)
        {
            ResetAllStats();
            todaysTrackedStat = obj.TrackingStat;
            // Unsubscribes after the first event, so only the first new mission in this instance's
            // life resets the stats.
            EventContainer.Instance.OnNewDailyMission -= NewDailyMission;
        }

        private void DailyMissionSelected(DailyMission obj)
        {
            todaysTrackedStat = obj.TrackingStat;
            // Like NewDailyMission, this handles only the first selection event, but it keeps the
            // current counts.
            EventContainer.Instance.OnDailyMissionSelected -= DailyMissionSelected;
        }

        private void ResetSpecificStat(PlayerStat stat)
        {
            switch (stat)
            {
                case PlayerStat.ScoreTotalToday:
                    scoreTotalToday = 0;
                    break;
                case PlayerStat.ScoreSession:
                    scoreSession = 0;
                    break;
                case PlayerStat.JumpsTotalToday:
                    jumpsTotalToday = 0;
                    break;
                case PlayerStat.JumpSession:
                    jumpsSession = 0;
                    break;
                case PlayerStat.CurrencyTotalToday:
                    currencyTotalToday = 0;
                    break;
                case PlayerStat.CurrencySession:
                    currencySession = 0;
                    break;
            }
        }

        private void ResetAllStats()
        {
            scoreTotalToday = 0;
            scoreSession = 0;
            jumpsTotalToday = 0;
            jumpsSession = 0;
            currencyTotalToday = 0;
            currencySession = 0;
            thresholdIndex = 1;
            // Saves at once, so the zeroed daily totals and threshold step persist even if the
            // game closes before the next save.
            SaveStats();
        }

        public void SaveStats()
        {
            // SaveStats and LoadSavedStats must use the same keys. The threshold key is also
            // written directly in GameStarted and CheckForTrackingPopup.
            PlayerPrefs.SetInt("GFDNKYHTT", scoreTotalToday);
            PlayerPrefs.SetInt("NMKGFGSB", jumpsTotalToday);
            PlayerPrefs.SetInt("MKGFPJGRE", currencyTotalToday);
            PlayerPrefs.SetInt("NJGNTRRTHN", thresholdIndex);
        }

        private void LoadSavedStats()
        {
            scoreTotalToday = PlayerPrefs.GetInt("GFDNKYHTT", 0);
            jumpsTotalToday = PlayerPrefs.GetInt("NMKGFGSB", 0);
            currencyTotalToday = PlayerPrefs.GetInt("MKGFPJGRE", 0);
            // Missing keys give 0 for the totals and 1 for thresholdIndex, as on a first launch.
            thresholdIndex = PlayerPrefs.GetInt("NJGNTRRTHN", 1);
        }
    }
}
