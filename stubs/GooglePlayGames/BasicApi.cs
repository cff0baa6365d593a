// Stand-in for the Google Play Games plugin's BasicApi types and its logger switch
// (GooglePlayGames.BasicApi, GooglePlayGames.OurUtils), as far as the game uses them.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }
    public enum UIStatus { }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(IScore playerScore) { PlayerScore = playerScore; }
        /// <summary>The signed-in player's score on the board; null while none was posted.</summary>
        public IScore PlayerScore { get; }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static bool DebugLogEnabled { get; set; }
    }
}
