using System;
using System.IO;
using DraraLix.Core;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SlippyTests
{
    /// <summary>One run of the game through the example's start, with its own saved data, backend and seed.</summary>
    internal sealed class Game : IDisposable
    {
        /// <summary>
        /// Each game gets its own temporary folder for saved data, and Dispose deletes it with
        /// everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("slippy-test").FullName;
        private readonly int seed;
        private readonly SystemLanguage language;

        /// <summary>Starts the game on saved data holding the given prefs; not a first play unless asked.</summary>
        public Game(int seed = 1, bool firstPlay = false, SystemLanguage language = SystemLanguage.English, params (string key, object value)[] prefs)
        {
            this.seed = seed;
            this.language = language;
            Host.Echo = false;
            // The scene is made on this game's prefs file first, so the prefs written below go
            // into it before Start reads them.
            Host.NewScene(PrefsPath, seed, language);
            // Writing this key is what marks the saved data as played before; a first play leaves
            // it out.
            if (!firstPlay)
                PlayerPrefs.SetInt("BTRNIYHBTR", 0);
            foreach ((string key, object value) in prefs)
            {
                // Only int and string values are handled; a value of any other type throws
                // InvalidCastException on the cast.
                if (value is int i)
                    PlayerPrefs.SetInt(key, i);
                else
                    PlayerPrefs.SetString(key, (string)value);
            }
            Start();
        }

        public string PrefsPath { get { return Path.Combine(folder, "game.prefs"); } }

        public GameState State { get { return EventContainer.Instance.CurrentState; } }

        public string Screen { get { return Program.ScreenText(); } }

        public int Cubes { get { return SlippyWallet.Instance.GetTotalCubes(); } }

        public Slippy Slippy { get { return Slippy.Instance; } }

        /// <summary>Quits and starts the game again on the same saved data, past the main menu's transition.</summary>
        public void Start()
        {
            Program.Start(PrefsPath, seed, language);
            Run("wait 0.5");
        }

        /// <summary>Runs the start's commands; answers the last one's reply.</summary>
        public string Run(params string[] commands)
        {
            string answer = "";
            foreach (string command in commands)
                answer = Program.Run(command);
            return answer;
        }

        public string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

        public bool Logged(string text) { return Host.Log.Exists(line => line.Contains(text)); }

        /// <summary>Taps the round in and waits for Slippy to land on the first platform.</summary>
        public void Play() { Run("tap", "wait 1"); }

        /// <summary>Taps when the next platform is up and the wall before it high and rising (so it is still up when
        /// Slippy passes), or high and falling if intoWall, then waits for the landing. False if Slippy died.</summary>
        public bool Hop(bool intoWall = false)
        {
            int from = Slippy.CurrentPlatformIndex;
            // NaN fails every comparison, so a visible wall is never ready on the first frame; its
            // direction needs two samples.
            float previous = float.NaN;
            // If nothing is ready within 600 frames no tap is made, and the landing wait below
            // ends with false.
            for (int frame = 0; frame < 600 && !Slippy.IsDead; frame++)
            {
                var platforms = PlatformSpawner.Instance.Platforms;
                ObstacleWallOfDeath wall = platforms[from].MyObstacle;
                // A missing or inactive wall counts as ready; y is the height of the wall's first
                // child.
                float y = wall == null || !wall.gameObject.activeInHierarchy ? 0f : wall.transform.GetChild(0).position.y;
                bool wallReady = wall == null || !wall.gameObject.activeInHierarchy || (y > 5f && (intoWall ? y < previous : y > previous));
                previous = y;
                if (Slippy.CanMove && from + 1 < platforms.Count && platforms[from + 1].IsJumpable && wallReady)
                {
                    Run("tap");
                    break;
                }
                Host.Step();
            }
            for (int frame = 0; frame < 120 && !Slippy.IsDead && Slippy.CurrentPlatformIndex == from; frame++)
                Host.Step();
            return !Slippy.IsDead && Slippy.CurrentPlatformIndex == from + 1;
        }

        /// <summary>Stays on the sinking platform until the floor kills Slippy.</summary>
        public void WaitForDeath()
        {
            for (int frame = 0; frame < 600 && !Slippy.IsDead; frame++)
                Host.Step();
        }

        public void Dispose()
        {
            // Paid is static and the tests run one at a time, so it goes back to unpaid for the
            // next game.
            StandInStore.Paid = false;
            Directory.Delete(folder, true);
        }
    }
}
