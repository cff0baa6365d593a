// Stand-in for the Google Play Games plugin's PlayGamesPlatform: not the real sign-in and games
// service, but a local one. Sign-in succeeds; achievement progress and each board's best score are
// kept in a small text file (the "backend"); callbacks are answered on the next frame, a sign-in half a second later.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The backend: configured achievements (id -> total steps), progress in percent, best scores.
        static string storeFile;
        static readonly Dictionary<string, int> totals = new Dictionary<string, int>();
        static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        static PlayGamesPlatform instance;

        /// <summary>Host-side setup: which achievements the backend has ("id", or "id:totalSteps"
        /// for an incremental one) and where it keeps its state (null: memory only). Also signs out
        /// and forgets Activate, so each run starts fresh.</summary>
        public static void Configure(string storeFile, params string[] achievementIds)
        {
            PlayGamesPlatform.storeFile = storeFile;
            totals.Clear(); progress.Clear(); best.Clear();
            foreach (string entry in achievementIds ?? new string[0])
            {
                string[] parts = entry.Split(':');
                totals[parts[0]] = parts.Length > 1 ? Math.Max(1, int.Parse(parts[1], CultureInfo.InvariantCulture)) : 1;
                progress[parts[0]] = 0;
            }
            if (storeFile != null && File.Exists(storeFile))
                foreach (string line in File.ReadAllLines(storeFile))
                {
                    string[] f = line.Split(' ');
                    if (f.Length != 3) continue;
                    if (f[0] == "achievement" && totals.ContainsKey(f[1])) progress[f[1]] = double.Parse(f[2], CultureInfo.InvariantCulture);
                    else if (f[0] == "score") best[f[1]] = long.Parse(f[2], CultureInfo.InvariantCulture);
                }
            if (Social.Active == instance && instance != null) Social.Active = null;
            instance = null;
        }

        static void Save()
        {
            if (storeFile == null) return;
            File.WriteAllLines(storeFile, progress.Select(p => FormattableString.Invariant($"achievement {p.Key} {p.Value:R}"))
                .Concat(best.Select(b => FormattableString.Invariant($"score {b.Key} {b.Value}"))));
        }

        static void Answer<T>(Action<T> callback, T value)
        {
            if (callback != null) Host.Post(() => callback(value));
        }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        public static void Activate() => Social.Active = Instance;

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[PlayGames stand-in] sign-in: success");
                Host.Post(() => { authenticated = true; callback?.Invoke(true); }, 0.5f);
            }
        }

        readonly LocalUser user = new LocalUser();
        public ILocalUser localUser => user;

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("[PlayGames stand-in] signed out");
        }

        public void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            bool ok = user.authenticated && achievementID != null && progress.ContainsKey(achievementID);
            if (ok && percent > progress[achievementID])
            {
                progress[achievementID] = Math.Min(100.0, percent);
                Save();
            }
            Answer(callback, ok);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool ok = user.authenticated && achievementID != null && progress.ContainsKey(achievementID);
            if (ok && steps > 0)
            {
                int total = totals[achievementID];
                int done = Math.Min(total, (int)Math.Round(progress[achievementID] * total / 100.0) + steps);
                progress[achievementID] = done == total ? 100.0 : done * 100.0 / total;
                Save();
            }
            Answer(callback, ok);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = progress.Select(p => (IAchievement)new Achievement(p.Key, p.Value)).ToArray();
            Answer(callback, list);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated && board != null;
            if (ok && (!best.TryGetValue(board, out long old) || score > old))
            {
                best[board] = score;
                Save();
            }
            Answer(callback, ok);
        }

        /// <summary>
        /// Only the player's own best on that board comes back, and start, rowCount, collection and
        /// timeSpan are ignored, while the real service also answers with other players' rows.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            IScore mine = leaderboardId != null && best.TryGetValue(leaderboardId, out long v) ? new Score(leaderboardId, v) : null;
            Answer(callback, new LeaderboardScoreData(mine));
        }

        /// <summary>
        /// Writes the list to the log instead of opening the plugin's native achievements screen;
        /// ShowLeaderboardUI does the same for best scores.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("[PlayGames stand-in] achievements UI:" + (progress.Count == 0 ? " (none)" : ""));
            foreach (var p in progress)
                Debug.Log("  " + p.Key + ": " + (p.Value >= 100.0 ? "completed" : p.Value.ToString("0.#", CultureInfo.InvariantCulture) + "%"));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[PlayGames stand-in] leaderboards UI:" + (best.Count == 0 ? " (no scores)" : ""));
            foreach (var b in best)
                Debug.Log("  " + b.Key + ": best " + b.Value);
        }
    }
}
