// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the static
// front that forwards to the active platform, and the interfaces the game's scripts use.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        long value { get; }
    }

    // Used by the game only as a field type.
    public interface ILeaderboard { }
}

// Plain value holders for a platform's answers (Unity keeps its implementations here too).
namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
        public string id { get; }
        public double percentCompleted { get; }
        public bool completed => percentCompleted >= 100.0;
    }

    public class Score : IScore
    {
        public Score(string leaderboardID, long value) { this.leaderboardID = leaderboardID; this.value = value; }
        public long value { get; }
        public string leaderboardID { get; }
    }
}

// Stand-in for Unity's Game Center namespace: the game imports it but uses nothing from it; a
// namespace must hold a type to be importable, and an internal one is enough.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class GameCenterNamespace { }
}
