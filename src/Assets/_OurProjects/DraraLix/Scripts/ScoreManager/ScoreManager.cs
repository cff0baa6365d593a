/*
 * Tracks one round's score, combo multiplier and collected cubes, and settles results when the
 * player dies. A combo timer counted down in Update resets the multiplier when it runs out, while
 * AddToCombo raises it and refills the timer and AddToScore adds the current multiplier. Death
 * handling reports the score, saves a new highscore to PlayerPrefs and raises its event, and
 * unlocks threshold achievements; restart and continue events clear round state. Awake reads
 * RestartManager.Instance, so that object's Awake must run first.
 */
using UnityEngine;
using DraraLix.Core;
using DraraLix.Social;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Deaths counted while not logged in to social; the popup fires only when the count equals
    /// this, not after.
    /// </summary>
    private const int SocialPopupThreshold = 4;

    public static ScoreManager Instance;


    /// <summary>
    /// Highest multiplier; reaching it turns the combo color to max and starts the stat timer.
    /// </summary>
    [SerializeField]
    private int comboCap = 10;
    [SerializeField]
    private float comboTime = 2f;

    private int currentCombo = 1;
    private int timePlayed;

    private int currentScore;
    private float internalTimer;
    private float comboSliderPercentage;

    private int currentBestHighscore;

    private int gCubesCollectedPrRound;

    private UIInGame inGamePanel;

    private bool warningSoundTriggered;

    private bool firstDeath;


    public int CurrentCombo
    {
        get { return currentCombo; }
        set { currentCombo = value; }
    }

    public int CurrentScore
    {
        get
        {
            return currentScore;
        }
        set
        {
            currentScore = value;
        }
    }

    public int GCubesCollectedPrRound
    {
        get { return gCubesCollectedPrRound; }
        set { gCubesCollectedPrRound = value; }
    }

    // Start awake signup to events
    public void Awake()
    {
        Instance = this;
        RestartManager.Instance.OnRestart += GameRestarted;

        // Restores the saved count of deaths played without a social login.
        timePlayed = PlayerPrefs.GetInt("HASdjkas", 0);

        currentBestHighscore = GetBestHighscore();
        // A missing highscore key reads as -1, which marks the first launch; storing 0 ensures
        // this branch runs once.
        if (currentBestHighscore < 0)
        {
            GameAnalyticsController.Instance.LogCustomEvent("FirstStartup");
            firstDeath = true;
            currentBestHighscore = 0;
            PlayerPrefs.SetInt("INGDHGR", currentBestHighscore);
        }
    }

    public void Start()
    {
        EventContainer.Instance.OnContinueInitiated += ContinueInitiated;

        Slippy.Instance.OnDeath += OnSlippyDeath;
        LeaderboardManager.Instance.OnPlayerHighscoreRetrieved += OnPlayerHighscoreRetrieved;
    }

    /// <summary>
    /// A continue clears cubes and combo but keeps the score.
    /// </summary>
    private void ContinueInitiated()
    {
        GCubesCollectedPrRound = 0;
        ResetCombo();
    }

    // Update runs every frame
    public void Update()
    {
        if (!PlatformSpawner.Instance.GameStarted)
            return;

        if (Slippy.Instance.IsDead)
            return;
		
        // The timer only counts while a round is live and the player is alive.
        internalTimer -= Time.deltaTime;

        // Clamping to 0 keeps the slider at empty; ResetCombo does nothing on later frames because
        // the combo is already 1.
        if (internalTimer <= 0)
        {
            ResetCombo();
            internalTimer = 0;
        }

        // With comboTime 2 and 0.4 s left the slider reads 0.2, under 0.25, so the warning plays
        // once until the next reset clears the flag.
        comboSliderPercentage = (internalTimer / comboTime);

        // The panel is fetched lazily; on the frame it is first found no slider update happens.
        if(inGamePanel == null)
        {
            inGamePanel = UIController.Instance.GetPanel(GameState.InGame) as UIInGame;
        }
        else
        {
            inGamePanel.UpdateComboSlider(comboSliderPercentage);

            if(comboSliderPercentage < 0.25f && comboSliderPercentage > 0f && !warningSoundTriggered)
            {
                UIAudioController.Instance.PlayWarningMultiplierClip();

                warningSoundTriggered = true;
            }
        }
    }

    // Combo is incremented up to the cap and the combo timer is reset.
    public void AddToCombo()
    {
        // Already at the cap, the combo stays put but the timer below is still refilled.
        if (CurrentCombo < comboCap)
        {
            CurrentCombo++;

            if (CurrentCombo >= comboCap)
            {
                inGamePanel.SetMaxComboColor();
                if (Slippy.Instance.IsDead == false)
                    PlayerStatTracker.Instance.StartTimer();

                AchievementManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_MAX_MULTIPLIER");
            }
        }

        internalTimer = comboTime;

        // Assumes Update has already cached inGamePanel.
        inGamePanel.UpdateCombo(CurrentCombo);

        if (Slippy.Instance.IsDead == false)
            UIAudioController.Instance.PlayAddMultiplierClip();
    }

    //Score is incremented by the current combo.
    public void AddToScore()
    {
        // Worked example: score 10 with combo 3 becomes 13, and the daily total grows by the same
        // 3.
        CurrentScore += CurrentCombo;

        inGamePanel.UpdateScorePool(CurrentScore);

        StatTrackerController.Instance.SetStat(PlayerStat.ScoreSession, CurrentScore);
        StatTrackerController.Instance.SetStat(PlayerStat.ScoreTotalToday, StatTrackerController.Instance.GetStat(PlayerStat.ScoreTotalToday) + CurrentCombo);
    }

    public int GetScore()
    {
        return CurrentScore;
    }

    public void ResetCombo()
    {
        // Guarding on 1 makes repeated calls, such as from Update each frame at zero, free of UI
        // and sound side effects.
        if (CurrentCombo != 1)
        {
            CurrentCombo = 1;
            inGamePanel.ResetMaxComboColor();
            inGamePanel.UpdateCombo(CurrentCombo);

            warningSoundTriggered = false;

            PlayerStatTracker.Instance.StopTimer();

            UIAudioController.Instance.PlaySubMultiplierClip();
        }
    }

    public void AddGCubes()
    {
        GCubesCollectedPrRound++;

        StatTrackerController.Instance.AddToStat(PlayerStat.CurrencySession, 1);
        StatTrackerController.Instance.AddToStat(PlayerStat.CurrencyTotalToday, 1);
    }

    public int GetGCubesReward()
    {
        return GCubesCollectedPrRound;
    }

    /// <summary>
    /// Writes the same key GetBestHighscore reads, then raises the highscore event with the
    /// leaderboard id.
    /// </summary>
    public void SetNewHighscore(int value)
    {
        PlayerPrefs.SetInt("INGDHGR", value);
        currentBestHighscore = value;

        if (EventContainer.Instance.OnNewHighscore != null)
        {
            EventContainer.Instance.OnNewHighscore(value, "LEADERBOARD_ID_HIGHSCORE");
        }
    }

    public void SetNewScore(int value)
    {
        if(EventContainer.Instance.OnNewScore != null)
        {
            EventContainer.Instance.OnNewScore(value);
        }
    }

    public int GetBestHighscore()
    {
        return PlayerPrefs.GetInt("INGDHGR", -1);
    }

    private void OnPlayerHighscoreRetrieved(long score)
    {
        // Adopts the leaderboard's value whether higher or lower than the local one.
        SetNewHighscore((int)score);
    }

    private void GameRestarted()
    {
        // Zeroes score, combo, timer and cubes for a fresh round; the highscore cache and death
        // count persist.
        CurrentCombo = 1;
        CurrentScore = 0;
        internalTimer = 0;
        comboSliderPercentage = 0;

        GCubesCollectedPrRound = 0;

        inGamePanel.ResetMaxComboColor();
        inGamePanel.UpdateCombo(CurrentCombo);
        inGamePanel.UpdateComboSlider(0f);

        warningSoundTriggered = false;
    }

    private void OnSlippyDeath()
    {
        UIGameOver gameOverPanel = UIController.Instance.GetPanel(GameState.GameOver) as UIGameOver;

        //Firstdeath
        if (firstDeath)
        {
            firstDeath = false;
            GameAnalyticsController.Instance.LogCustomEvent("PlayerFirstDeath");
        }

        if (SocialManager.Instance.HasLoggedIn != 1)
        {
            timePlayed++;

            PlayerPrefs.SetInt("HASdjkas", timePlayed);

            // Equality means the popup appears only on the fourth such death.
            if (timePlayed == SocialPopupThreshold && EventContainer.Instance.OnPopupShow != null)
            {
                EventContainer.Instance.OnPopupShow(PopupType.Social);
            }
        }

        SetNewScore(CurrentScore);

        // Strictly greater, so tying the best does not count as a new highscore.
        if (CurrentScore > currentBestHighscore)
        {
            SetNewHighscore(CurrentScore);
            currentBestHighscore = CurrentScore;

            UIMainMenu mainMenu = UIController.Instance.GetPanel(GameState.MainMenu) as UIMainMenu;
            if (mainMenu != null)
            {
                mainMenu.UpdateHighScore(CurrentScore);
            }
        }

        if (gameOverPanel != null)
        {
            gameOverPanel.SetHighscore();
        }

        // Score must exceed 1000, so exactly 1000 does not qualify; the cube achievement below
        // needs at least 15 this round.
        if(CurrentScore > 1000)
        {
            AchievementManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_THOUSAND_SCORE");
        }

        if(GCubesCollectedPrRound >= 15)
        {
            AchievementManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_FIFTEEN_CUBES");
        }

        gameOverPanel.SetGameOverScore();
    }
}
