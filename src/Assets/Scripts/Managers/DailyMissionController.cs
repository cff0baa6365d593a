using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace DraraLix.Core
{
    /// <summary>
    /// Picks one mission per calendar day, keeping index, tries and completion in PlayerPrefs so
    /// they survive restarts.
    /// </summary>
    public class DailyMissionController : MonoBehaviour
    {
        public static DailyMissionController Instance;

        #region Fields
        [SerializeField]
        private DailyMissionContainer missionContainer;

        /// <summary>
        /// Current daily mission index, for keeping track of which mission the player is doing.
        /// </summary>
        [SerializeField, ReadOnly]
        private int currentDailyMissionIndex = 0;

        /// <summary>
        /// Current progress on todays mission
        /// </summary>
        [SerializeField, ReadOnly]
        private int currentMissionProgress = 0;

        /// <summary>
        /// Has the current daily mission been completed
        /// </summary>
        [SerializeField, ReadOnly]
        private bool dailyMissionCompleted = false;

        /// <summary>
        /// How many times has the user attempted to compelte the mission
        /// </summary>
        [SerializeField, ReadOnly]
        private int currentTries = 0;

        /// <summary>
        /// Set when no daily mission has been played before
        /// </summary>

        private bool firstMission = false;

        /// <summary>
        /// Current mission being achieved/loaded
        /// </summary>
        private DailyMission currentMission;
        #endregion

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Check previous login and new day

            dailyMissionCompleted = IsDailyMissionCompleted();

            // Completion must be read before this call: UnlockNewDailyMission uses it to tell
            // whether the previous mission went unfinished.
            SetupDailyMissionCheck();

            // Read after the day check, which sets the stored tries to 0 whenever a new mission is
            // unlocked.
            currentTries = PlayerPrefs.GetInt("GFNKHNTHVBFy54", 0);

            // Only matters during SetupDailyMissionCheck, where it suppresses the
            // unfinished-mission event on the very first mission.
            firstMission = false;

        }

        public void OnDailyMissionButtonPressed()
        {
            GameAnalyticsController.Instance.LogCustomEvent("ShowDailyMission", currentDailyMissionIndex);
        }

        /// <summary>
        /// Every call while incomplete counts as a try, whether or not the goal is met. Returns
        /// true only on the call that completes it.
        /// </summary>
        public bool TryUnlockDailyMission()
        {
            // If complete already, don't need to do anything
            if (dailyMissionCompleted)
                return false;

            // Increase tries
            currentTries++;
            // Saved immediately so the count persists even if the mission is never completed.
            PlayerPrefs.SetInt("GFNKHNTHVBFy54", currentTries);

            // Check if reached the goal
            if (GetCurrentProgress() >= currentMission.CompletionAmount)
            {
                // Reward GCubes!
                SlippyWallet.Instance.AddCubes(CurrencyType.Earned, currentMission.RewardAmount);
                // The flag and its PlayerPrefs copy are set together; IsDailyMissionCompleted
                // reads the stored copy.
                dailyMissionCompleted = true;
                PlayerPrefs.SetInt("439ngHe", 1);
                Debug.Log("Daily mission complete? : " + dailyMissionCompleted);

                // Notify analytics
                GameAnalyticsController.Instance.LogCustomEvent("DailyMissionComplete", currentDailyMissionIndex);

                // Notify listeners
                if(EventContainer.Instance.OnDailyMissionCompleted != null)
                {
                    EventContainer.Instance.OnDailyMissionCompleted(currentMission);
                }

                // Congratz player
                return true;
            }

            // Return incomplete
            return false;
        }

        /// <summary>
        /// Changes only the in-memory flag; the stored value is untouched.
        /// </summary>
        public void SetDailyMissionComplete(bool value)
        {
            dailyMissionCompleted = value;
        }

        public bool GetIsCompleted()
        {
            return dailyMissionCompleted;
        }

        /// <summary>
        /// Requires currentMission, set during Start by unlock or load. Example: goal 10, stat 14
        /// returns 10.
        /// </summary>
        public int GetCurrentProgress()
        {
            // Get according player stat for mission
            int statValue = StatTrackerController.Instance.GetStat(currentMission.TrackingStat);

            // Return current progress, capping at goal max
            if (statValue > currentMission.CompletionAmount)
                statValue = currentMission.CompletionAmount;

            return statValue;
        }

        public int GetMissionReward()
        {
            return currentMission.RewardAmount;
        }

        public int GetMissionCompletionAmount()
        {
            return currentMission.CompletionAmount;
        }

        /// <summary>
        /// A missing key reads as 0, meaning not completed.
        /// </summary>
        public bool IsDailyMissionCompleted()
        {
            return PlayerPrefs.GetInt("439ngHe", 0) == 1? true : false;
        }

        public DailyMission GetCurrentMission()
        {
            return currentMission;
        }

        public bool IsSessionMission()
        {
            return currentMission.SessionBased;
        }

        #region Private methods

        /// <summary>
        /// Compares calendar dates, not elapsed hours: DateTime.Today is midnight, so 23:59 to
        /// 00:01 the next day already counts as a new day.
        /// </summary>
        private void SetupDailyMissionCheck()
        {
            // Try reaching PlayerPrefs of current day mission being done.
            currentDailyMissionIndex = PlayerPrefs.GetInt("GFNJHTRNFGN", 0);

            // Get last time the app has been played today for check if 24 hours have passed
            string daySaved = PlayerPrefs.GetString("RGNGIHNGREKG", string.Empty);
            DateTime todayDate = DateTime.Today;

            if (string.IsNullOrEmpty(daySaved))
            {
                Debug.Log("No previous date played. Unlocking daily mission...");
                firstMission = true;
                // Saved with the invariant culture so parsing does not depend on device locale.
                PlayerPrefs.SetString("RGNGIHNGREKG", todayDate.ToString(CultureInfo.InvariantCulture));
                UnlockNewDailyMission();
                return;
            }

            DateTime oldDate;
            // Tries the invariant format first, then the current culture; an unparsable value
            // becomes MinValue, which forces a new mission.
            if (!DateTime.TryParse(daySaved, CultureInfo.InvariantCulture, DateTimeStyles.None, out oldDate) && !DateTime.TryParse(daySaved, out oldDate))
                oldDate = DateTime.MinValue;
            // A clock set back gives a negative difference, which loads the existing mission
            // instead.
            TimeSpan difference = todayDate.Subtract(oldDate);
            // New day, unlock new daily mission
            if (difference.Days >= 1)
            {
                Debug.Log("New daily mission!");
                UnlockNewDailyMission();

                // Set new date to today
                PlayerPrefs.SetString("RGNGIHNGREKG", todayDate.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // Same day: restore the stored mission rather than pick a new one.
                LoadDailyMission();
            }
        }


        private void SetupSecondlyMissionCheck()
        {
            // Try reaching PlayerPrefs of current day mission being done.
            currentDailyMissionIndex = PlayerPrefs.GetInt("GFNJHTRNFGN", 0);

            // Get last time the app has been played today for check if 24 hours have passed
            string daySaved = PlayerPrefs.GetString("RGNGIHNGREKG", string.Empty);
            DateTime todayDate = DateTime.Now;

            if (string.IsNullOrEmpty(daySaved))
            {
                Debug.Log("No previous date played. Unlocking daily mission...");
                firstMission = true;
                PlayerPrefs.SetString("RGNGIHNGREKG", todayDate.ToString(CultureInfo.InvariantCulture));
                UnlockNewDailyMission();
                return;
            }

            DateTime oldDate;
            if (!DateTime.TryParse(daySaved, CultureInfo.InvariantCulture, DateTimeStyles.None, out oldDate) && !DateTime.TryParse(daySaved, out oldDate))
                oldDate = DateTime.MinValue;
            TimeSpan difference = todayDate.Subtract(oldDate);
            // New day, unlock new daily mission
            if (difference.Seconds >= 1)
            {
                Debug.Log("New daily mission!");
                UnlockNewDailyMission();

                // Set new date to today
                PlayerPrefs.SetString("RGNGIHNGREKG", todayDate.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                LoadDailyMission();
            }
        }

        /// <summary>
        /// The random pick may repeat the previous mission. Resets tries, progress and completion,
        /// then notifies listeners.
        /// </summary>
        private void UnlockNewDailyMission()
        {
            // The out parameter writes the index straight into currentDailyMissionIndex.
            currentMission = missionContainer.GetRandomMission(out currentDailyMissionIndex);

            // The analytics event fires only when the previous mission was left incomplete and
            // this is not the first mission ever.
            if (dailyMissionCompleted)
            {
            }
            else if (!firstMission)
            {
                GameAnalyticsController.Instance.LogCustomEvent("DailyMissionYesterdayNotComplete", currentDailyMissionIndex);
            }


            // Reset tries
            currentTries = 0;
            PlayerPrefs.SetInt("GFNKHNTHVBFy54", currentTries);

            PlayerPrefs.SetInt("GFNJHTRNFGN", currentDailyMissionIndex);

            // Reset progress
            PlayerPrefs.SetInt("BFGNNRTHEB", 0);

            // Reset complete 
            PlayerPrefs.SetInt("439ngHe", 0);
            // Reset complete val
            dailyMissionCompleted = IsDailyMissionCompleted();

            // Completion was just reset in PlayerPrefs and reread, so listeners always see an
            // incomplete mission.
            if (EventContainer.Instance.OnNewDailyMission != null)
                EventContainer.Instance.OnNewDailyMission(currentMission);

        }

        /// <summary>
        /// The stored index must still fall inside the container's array, or GetMission throws.
        /// </summary>
        private void LoadDailyMission()
        {
            currentMission = missionContainer.GetMission(currentDailyMissionIndex);

            currentMissionProgress = PlayerPrefs.GetInt("BFGNNRTHEB", 0);


            // Notify listeners that a daily mission has been selected (or loaded)
            if (EventContainer.Instance.OnDailyMissionSelected != null)
                EventContainer.Instance.OnDailyMissionSelected(currentMission);
        }
        #endregion
    }
}
