/*
 * AchievementData holds inspector entries (name, id, steps) for the game's achievements.
 * AchievementManager waits for a successful social login, then loads the player's achievements
 * from the active Social platform into a cached list. The unlock and reveal methods return
 * silently when the local user is not authenticated; otherwise they report progress, and every
 * successful report reloads the cache so completed flags stay current. GetAchievement searches
 * that backend cache, while GetAchievementData searches only the inspector array.
 * UnlockAchievement depends on the cache, so before the first load completes it logs a null
 * achievement and reports nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Inspector entry for one achievement; the setters are private, so values come only from
/// serialization.
/// </summary>
[Serializable]
public class AchievementData
{
    [SerializeField]
    private string name;
    [SerializeField]
    private string id;
    [SerializeField]
    private int steps;

    public string Id { get => id;
        private set => id = value; }
    public int Steps { get => steps;
        private set => steps = value; }
    public string Name { get => name; private set => name = value; }
}
namespace DraraLix.Core { 
public class AchievementManager : MonoBehaviour {

    public static AchievementManager Instance;
    #region Fields  
    [SerializeField]
    private AchievementData[] gameAchievements;
    /// <summary>
    /// Empty until the first successful load, so GetAchievement returns null for every id before
    /// then.
    /// </summary>
    private List<IAchievement> loadedAchievements = new List<IAchievement>(); 
    #endregion

    #region MonoBehaviour methods
    public void Awake()
    {
        Instance = this;        
    }

    public void Start()
    {
        // Subscribing in Start lets EventContainer's Awake run first, so its Instance is set by
        // the time this line executes.
        EventContainer.Instance.OnSocialLogin += OnSocialLogin;
    }

    private void OnSocialLogin(bool success)
    {
        if (success)
        {
            Debug.Log("Loading achievements from backend servers..");
            LoadAchievementsFromBackend();
        }
    } 
    #endregion

    #region Public methods
    /// <summary>
    /// Loads achievements with actual data from backend serves.
    /// </summary>
    private void LoadAchievementsFromBackend()
    {
        // The result arrives asynchronously in OnAchievementsLoadedFromBackend.
        UnityEngine.Social.LoadAchievements(OnAchievementsLoadedFromBackend);
    }

    private void OnAchievementsLoadedFromBackend(IAchievement[] ach)
    {
        // Clearing before copying makes the cache mirror only the latest backend result.
        loadedAchievements.Clear();
        for (int i = 0; i < ach.Length; i++)
        {
            loadedAchievements.Add(ach[i]);
        }
    }

	/// <summary>
	/// Shows the achievements UI.
	/// </summary>
	public void ShowAchievementsUI()
	{
		// When the user is not logged in, this only starts a login and does not open the UI once
		// login completes.
		if (SocialManager.Instance.IsLoggedIn())
		{
			UnityEngine.Social.ShowAchievementsUI();
		}
		else
			SocialManager.Instance.Login();
	}	

    /// <summary>
    /// Unlocks the specified achievement.
    /// </summary>
    /// <param name="achievementId">Achievement identifier.</param>
    public void UnlockAchievement(string achievementId)
    {        
		if (!UnityEngine.Social.localUser.authenticated)
			return;

        IAchievement achievement = GetAchievement(achievementId);

        // Three cases: cached and not complete reports 100%, not cached logs the id, and already
        // complete logs without reporting again.
        if(achievement != null && !achievement.completed)
        {
            Debug.Log("Unlocking achievements");
            // Progress of 100 marks the achievement complete on the Social API.
            UnityEngine.Social.ReportProgress(achievementId, 100.0f, OnAchievementReported);
        }
        else if(achievement == null)
        {
            Debug.Log("Achievement null. Id: " + achievementId);
        }
        else
        {
            Debug.Log("Achievement already complete: " + achievement.id + " " + achievement.completed);
        }

    }

    /// <summary>
    /// Unlocks the spcified secret/hidden achievement.
    /// </summary>
    /// <param name="achievementId">Achievement identifier.</param>
    public void RevealHiddenAchievement(string achievementId)
    {
		if (!UnityEngine.Social.localUser.authenticated)
			return;
        // Reporting 0% progress reveals a hidden achievement on Google Play Games without
        // unlocking it; the cache is not consulted.
        UnityEngine.Social.ReportProgress(achievementId, 0.0f, OnAchievementReported);
    }

    public void UnlockAchievementSteps(string achievementId, int steps)
	{
		if (!UnityEngine.Social.localUser.authenticated)
			return;

		// Adds steps to an incremental achievement through the Play Games API; unlike
		// UnlockAchievement, it does not check the cache first.
		PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, OnAchievementReported);
	}

    /// <summary>
    /// Obtains the achievement data based on achievement identifier.
    /// </summary>
    /// <returns>The achievement.</returns>
    /// <param name="achievementId">Achievement identifier.</param>
    public IAchievement GetAchievement(string achievementId)
    {
        // Returns the first cached achievement with this id, or null when none matches.
        for (int i = 0; i < loadedAchievements.Count; i++)
        {
            if(loadedAchievements[i].id == achievementId)
            {
                return loadedAchievements[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the inspector array, not the backend cache, so it works before login.
    /// </summary>
    public AchievementData GetAchievementData(string achievementId)
    {
        for (int i = 0; i < gameAchievements.Length; i++)
        {
            if(gameAchievements[i].Id == achievementId)
            {
                return gameAchievements[i];
            }
        }
        return null;
    }
#endregion


    #region Private methods

    /// <summary>
    /// Callback called when achievement has been reported
    /// </summary>
    /// <param name="success"></param>
    private void OnAchievementReported(bool success)
    {
        Debug.Log("Achievement reported: " + (success ? "Success" : "Failure"));
        // Reloading after a successful report refreshes completed flags, so later
        // UnlockAchievement calls for the same id skip reporting.
        if (success)
        {
            LoadAchievementsFromBackend();
        }
    }

    /// <summary>
    /// An achievement missing from the cache counts as not completed.
    /// </summary>
    private bool IsAchievementCompleted(string achievementId)
    {
        IAchievement achievement = GetAchievement(achievementId);

        if (achievement != null)
        {
            return achievement.completed;
        }
        else
        {
            return false;
        }
    }
}
#endregion
}
