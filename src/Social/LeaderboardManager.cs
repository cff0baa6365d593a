/*
 * Connects the social login and highscore events to Google Play Games leaderboards. Awake
 * subscribes to both events on EventContainer, so EventContainer must wake first. A successful
 * login requests the player's own entry from a leaderboard and raises OnPlayerHighscoreRetrieved
 * with its value; a declined login is logged to analytics. New highscores are posted through
 * Social.ReportScore, but only while logged in. ShowLeaderboard opens the Play Games UI or starts
 * a login.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;

namespace DraraLix.Social
{
    public class LeaderboardManager : MonoBehaviour
    {
        public static LeaderboardManager Instance;

        public System.Action<long> OnPlayerHighscoreRetrieved;

        #region Fields 
        private ILeaderboard iOSLeaderboard;

        [SerializeField]
        private string isoLeaderboardId = "YOUR_IOS_LEADERBOARD_ID"; 
        #endregion

        #region MonoBehaviour methods
        void Awake()
        {
            Instance = this;

            DraraLix.Core.EventContainer.Instance.OnSocialLogin += OnSocialLogin;
            // PostScore matches the event's long and string parameters, so the raiser supplies
            // both the score and the leaderboard id.
            DraraLix.Core.EventContainer.Instance.OnNewHighscore += PostScore;
        }

        #endregion
        #region Public methods

        public void ShowLeaderboard()
        {

            // The cast assumes Social.Active is PlayGamesPlatform, which SocialManager activates
            // in Awake; with any other active platform the cast throws.
            if (DraraLix.Core.SocialManager.Instance.IsLoggedIn())
            {
                Debug.Log("Logged in from leaderboard. Showing leaderboard");
                ((PlayGamesPlatform)UnityEngine.Social.Active).ShowLeaderboardUI();
            }
            else
            {
                Debug.Log("Not logged in from leaderboard");
                GameAnalyticsController.Instance.LogCustomEvent("ShowingLoginScreen");
                DraraLix.Core.SocialManager.Instance.Login();
            }
        }



        /// <summary>
        /// Gets the highscore of logged in player.
        /// </summary>
        public void GetPlayerHighscore(string leaderboardId)
        {
            if (!DraraLix.Core.SocialManager.Instance.IsLoggedIn())
                return;

            // Player-centered, one row, public and all-time, so the response is centred on the
            // player, whose own entry is read from PlayerScore.
            PlayGamesPlatform.Instance.LoadScores(leaderboardId, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, PlayerHighscoreRetrieved);
        }

        private void PlayerHighscoreRetrieved(LeaderboardScoreData data)
        {
            // A player with no score on the leaderboard has a null PlayerScore, and the event is
            // not raised.
            if (OnPlayerHighscoreRetrieved != null && data.PlayerScore != null)
                OnPlayerHighscoreRetrieved(data.PlayerScore.value);
        }
        private void OnLeaderboardCallback(UIStatus status)
        {
            Debug.Log("UI STATUS: " + status);
        }

        private void OnSocialLogin(bool success)
        {
            if (success)
            {
                GetPlayerHighscore("LEADERBOARD_ID_HIGHSCORE");
            }
            else
            {
                GameAnalyticsController.Instance.LogCustomEvent("DeclinedLogin");
            }
        }

        /// <summary>
        /// Posts new score to the leaderboard of the active social platform.
        /// </summary>
        /// <param name="score">Score value.</param>
        /// <param name="leaderboardId">The ID of the leaderboard you want to post your score to.</param>
        public void PostScore(long score, string leaderboardId)
        {
            // A score posted while logged out is dropped, not queued for later.
            if (!DraraLix.Core.SocialManager.Instance.IsLoggedIn())
                return;

            UnityEngine.Social.ReportScore(score, leaderboardId, OnReportScoreCallback);
        } 
        #endregion
        #region Private methods

        /// <summary>
        /// Callback when score has been reported.
        /// </summary>
        /// <param name="success">If set to <c>true</c> success.</param>
        private void OnReportScoreCallback(bool success)
        {
            // The result is only logged; a failed submission is not retried.
            if (success)
                Debug.Log("Score submitted");
            else
                Debug.Log("Score failed to submit");
        }
        #endregion
    }
}
