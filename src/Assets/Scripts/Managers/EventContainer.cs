/*
 * Central hub of public Action delegates that other components subscribe to with += and that
 * raisers invoke after a null check, so an event with no subscribers is skipped. It also tracks
 * the current and previous GameState and two first-run flags. The static Instance is assigned in
 * Awake, so components that subscribe in their own Awake, such as LocalizedUIText,
 * LocalizationController and LeaderboardManager, need this Awake to run first. LeaderboardManager,
 * for example, hooks OnNewHighscore to post scores, and SlippyWallet hooks OnRewardAdComplete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DraraLix.Core
{
    public class EventContainer : MonoBehaviour
    {
        #region Fields 
        /// <summary>
        /// Static reference to this script, so we can access from anywhere
        /// </summary>
        private static EventContainer instance;

        /// <summary>
        /// Changed only through SetState; SlippyWallet reads it to decide whether a completed
        /// reward ad grants earned cubes.
        /// </summary>
        [SerializeField]
        private GameState currentState;

        [SerializeField]
        private GameState previousState;

        /// <summary>
        /// Overwritten in LocalizationController.Awake from the persisted first-startup flag, so
        /// the inspector value does not survive startup.
        /// </summary>
        [SerializeField]
        private bool firstTimePlaying = false;

        [SerializeField]
        private bool tutorialComplete = false;

        /// <summary>
        /// General Events 
        /// </summary>
        public Action OnGameStart;
        public Action OnGameEnded;
        public Action OnDeath;
        public Action OnCurrencyPickup;
        public Action OnRemoveAd;
        public Action OnRewardAdLoaded;
        public Action OnRewardAdFailedLoad;
        public Action OnRewardAdClosed;

        public Action<PopupType> OnPopupShow;
        /// <summary>
        /// Carries the reward amount; SlippyWallet adds it as earned cubes only while the state is
        /// GameOver or CurrencyShop.
        /// </summary>
        public Action<int> OnRewardAdComplete;
        public Action OnRewardAdFailed;

        /// <summary>
        /// Option Events
        /// </summary>
        public Action<bool> OnMusicChange;
        public Action<bool> OnSoundChange;        
        public Action<bool> OnSoundEffectsChange;

        /// <summary>
        /// Score/Highscore events
        /// </summary>
        public Action<long, string> OnNewHighscore;
        public Action<int> OnNewScore;

        /// <summary>
        /// Skin events
        /// </summary>
        public Action<int> OnNewSkinEarned;
        public Action<int> OnNewSkinSelected;

        /// <summary>
        /// Gamestate handling
        /// </summary>
        public Action<GameState> OnGamestateEnter;
        public Action<GameState> OnGamestateExit;

        /// <summary>
        /// Social logins for leaderboard & achievements
        /// </summary>
        public Action<bool> OnSocialLogin;

        public Action OnContinueInitiated;

        /// <summary>
        /// Localization controller event
        /// </summary>
        public Action<bool> OnLocalizationDataLoaded;

        /// <summary>
        /// Banner ad event
        /// </summary>
        public Action OnBannerAdLoaded;

        /// <summary>
        /// DailyMissionController raises this when the same day's mission is reloaded from its
        /// saved index, OnNewDailyMission when a new mission is rolled, and OnDailyMissionCompleted
        /// when progress reaches the goal.
        /// </summary>
        public Action<DailyMission> OnDailyMissionSelected;
        public Action<DailyMission> OnNewDailyMission;
        public Action<DailyMission> OnDailyMissionCompleted;


        public Action<ProductCollection> OnProductsReady;
        public Action<Product, int> OnProductBought;
        public Action<PurchaseFailureReason> OnProductBoughtFailed; 
        #endregion
        #region Properties
        /// <summary>
        /// Null until this component's Awake has run.
        /// </summary>
        public static EventContainer Instance { get => instance; }
        public GameState CurrentState { get => currentState; }
        public GameState PreviousState { get => previousState; }
        public bool FirstTimePlaying { get => firstTimePlaying; set => firstTimePlaying = value; }
        public bool TutorialComplete { get => tutorialComplete; set => tutorialComplete = value; }
        #endregion

        #region MonoBehaviour methods
        void Awake()
        {
            instance = this;
        }

        #endregion
        #region Public methods
        /// <summary>
        /// Exit listeners still see the old state as current; enter listeners see the new state
        /// with PreviousState already pointing at the old one. Passing the state that is already
        /// current still fires both events and makes PreviousState equal CurrentState.
        /// </summary>
        public void SetState(GameState state)
        {

            if (OnGamestateExit != null)
                OnGamestateExit(currentState);

            previousState = currentState;
            currentState = state;

            if (OnGamestateEnter != null)
                OnGamestateEnter(currentState); 
        }
        #endregion



    }
}
