/*
 * Activates Google Play Games as the Social platform in Awake and logs in automatically if a
 * previous session succeeded, using a persisted flag. Login shows the loading screen and starts
 * authentication. The callback saves the flag on success, broadcasts OnSocialLogin to achievement
 * and leaderboard listeners, and hides the loading screen. Logout signs out and clears the flag,
 * so the next start does not log in automatically.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace DraraLix.Core
{
    public class SocialManager : MonoBehaviour
    {
        public static SocialManager Instance;
        /// <summary>
        /// 1 after a successful login and 0 after a logout or when none happened, mirrored in
        /// PlayerPrefs.
        /// </summary>
        private int hasLoggedIn;

        public int HasLoggedIn
        {
            get { return hasLoggedIn; }
        }

        #region MonoBehaviour methods

        private void Awake()
        {
            Instance = this;


            hasLoggedIn = PlayerPrefs.GetInt("GNJDFGBE", 0);
            GooglePlayGames.OurUtils.Logger.DebugLogEnabled = true;
            // Activation must come before Login so that Social.localUser refers to the Play Games
            // user.
            PlayGamesPlatform.Activate();
            if (hasLoggedIn == 1)
                Login();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Logs in the local user.
        /// </summary>
        public void Login()
        {
            if (IsLoggedIn())
            {
                Debug.Log("Already logged in");
                return;
            }
            // This loading screen is hidden only in OnLoginCallback, which runs on both success
            // and failure.
            LoadingScreen.Instance.SetLoading(true);
            UnityEngine.Social.localUser.Authenticate(OnLoginCallback);
        }

        public void Logout()
        {
            PlayGamesPlatform.Instance.SignOut();
            PlayerPrefs.SetInt("GNJDFGBE", 0);
            hasLoggedIn = 0;
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Callback for when the user has logged in.
        /// </summary>
        /// <param name="success">If set to <c>true</c> success.</param>
        private void OnLoginCallback(bool success)
        {

            // A failed login leaves the saved flag unchanged, so a previously set flag still
            // triggers automatic login on the next launch.
            if (success)
            {
                PlayerPrefs.SetInt("GNJDFGBE", 1);
                hasLoggedIn = 1;
                Debug.Log("Social Login Success");

            }
            else
            {
                Debug.Log("Social Login Failed");
            }

            // Notify listeners
            if (EventContainer.Instance.OnSocialLogin != null)
                EventContainer.Instance.OnSocialLogin(success);

            LoadingScreen.Instance.SetLoading(false);


        }

        /// <summary>
        /// Reads live authentication from the Social API rather than hasLoggedIn, so the two can
        /// disagree, for example after an automatic login fails.
        /// </summary>
        public bool IsLoggedIn()
        {
            return UnityEngine.Social.localUser.authenticated;
        } 
        #endregion
    }
}
