/*
 * Exercises the game's rules inside a live scene, with one Game per test built from seeded prefs,
 * a seed, or a language and disposed at the end. Each test drives the singletons directly, or
 * scripted input through Run, Play, Hop and WaitForDeath. Restarting with game.Start() between
 * steps checks that state survives a relaunch through the saved prefs. Results are read back from
 * singleton fields, game.Cubes, game.Text, game.Screen and the log.
 */
using System;
using System.Globalization;
using DraraLix.Core;
using UnityEngine;
using Xunit;

namespace SlippyTests
{
    /// <summary>The rules, branches and error paths the jobs rest on, in the running scene.</summary>
    public class RuleTests
    {
        [Fact]
        public void Wallet_SpendsEarnedCubesBeforeBoughtOnes_AndSavesWhatIsLeft()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 3), ("OMGTRNHNGFKG", 10) });
            // A Continue spend of 2 is made before the restart, so the (1, 10) split below can
            // only come from what the wallet saved.
            SlippyWallet.Instance.SubtractCubes(SpendType.Continue, 2);
            game.Start();
            Assert.Equal((1, 10), (SlippyWallet.Instance.EarnedCubes, SlippyWallet.Instance.BoughtCubes));

            // Spending 4 with 1 earned left takes that 1 first and the other 3 from the bought
            // pool, giving (0, 7). The analytics event reports only the bought share of 3.
            SlippyWallet.Instance.SubtractCubes(SpendType.Skin, 4);
            Assert.Equal((0, 7), (SlippyWallet.Instance.EarnedCubes, SlippyWallet.Instance.BoughtCubes));
            Assert.True(game.Logged("Analytics event: UsedSomeBoughtCurrencyOnSkin (3)"));
            SlippyWallet.Instance.SubtractCubes(SpendType.Skin, 2);
            // The later Skin spend of 2 comes from the bought pool only, since nothing earned is
            // left; the restart shows the 5 remaining was saved.
            game.Start();
            Assert.Equal((0, 5), (SlippyWallet.Instance.EarnedCubes, SlippyWallet.Instance.BoughtCubes));
        }

        [Fact]
        public void DailyMission_TodaysMissionIsKeptAndANewDayDrawsANewOneWithFreshStats()
        {
            using Game game = new Game(seed: 3);
            DailyMission today = DailyMissionController.Instance.GetCurrentMission();
            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 7);
            // The stat is saved by hand before the restart; without it the check of 7 below would
            // have nothing to reload.
            StatTrackerController.Instance.SaveStats();

            game.Start();
            Assert.Equal(today.MissionName, DailyMissionController.Instance.GetCurrentMission().MissionName);
            Assert.Equal(7, StatTrackerController.Instance.GetStat(PlayerStat.JumpsTotalToday));
            Assert.False(game.Logged("New daily mission!"));

            // Writing yesterday's date into this pref in invariant culture makes the next start
            // treat the day as new. That draws a new mission and sets today's jumps back to 0.
            PlayerPrefs.SetString("RGNGIHNGREKG", DateTime.Today.AddDays(-1).ToString(CultureInfo.InvariantCulture));
            game.Start();
            Assert.True(game.Logged("New daily mission!"));
            Assert.Equal(0, StatTrackerController.Instance.GetStat(PlayerStat.JumpsTotalToday));
        }

        [Fact]
        public void DailyMission_ACompletedMissionIsRewardedOnce_AnUnfinishedOneNotAtAll()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("GFNJHTRNFGN", 0), ("RGNGIHNGREKG", DateTime.Today.ToString(CultureInfo.InvariantCulture)), ("NMKGFGSB", 24) });
            // With the seeded prefs and no jumps yet, the mission is not complete, so nothing is
            // unlocked and no cubes are paid.
            Assert.False(DailyMissionController.Instance.TryUnlockDailyMission());
            Assert.Equal(0, game.Cubes);

            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 1);
            // One jump completes it; the second call returns false and the balance stays at the
            // single reward of 20.
            Assert.True(DailyMissionController.Instance.TryUnlockDailyMission());
            Assert.False(DailyMissionController.Instance.TryUnlockDailyMission());
            Assert.Equal(20, game.Cubes);
        }

        [Fact]
        public void StatTracker_PopsTodaysProgressUpAtEachThreshold()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("GFNJHTRNFGN", 0), ("RGNGIHNGREKG", DateTime.Today.ToString(CultureInfo.InvariantCulture)) });
            game.Play();
            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 4);
            // Four jumps still show 0, because the progress label only moves at each threshold.
            Assert.Equal("0", game.Text("MissionProgress"));

            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 1);
            // The fifth jump moves it to 5 against a goal of 25. Nine total stays at 5, and the
            // tenth moves it to 10.
            Assert.Equal(("5", "25"), (game.Text("MissionProgress"), game.Text("MissionGoal")));
            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 4);
            Assert.Equal("5", game.Text("MissionProgress"));
            StatTrackerController.Instance.AddToStat(PlayerStat.JumpsTotalToday, 1);
            Assert.Equal("10", game.Text("MissionProgress"));
        }

        [Fact]
        public void StatTracker_TodaysTotalsAreSavedWhenTheRoundEndsAtTheMenu()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("GFNJHTRNFGN", 0), ("RGNGIHNGREKG", DateTime.Today.ToString(CultureInfo.InvariantCulture)) });
            game.Play();
            game.Hop();
            game.Hop();
            game.WaitForDeath();
            // After death the 2.5-second wait comes before the tap that ends the round at the
            // menu. The two hops must be saved at that point for the restarted game to show them.
            game.Run("wait 2.5", "tap");

            game.Start();
            game.Run("click MissionButton", "wait 0.5");
            Assert.Contains("MissionCurrent: 2", game.Screen);
        }

        [Fact]
        public void Death_AWallKillsSlippyWithItsSound()
        {
            using Game game = new Game();
            game.Play();
            // Hops along platforms until Slippy stands on one with an obstacle; each hop there
            // must succeed.
            while (PlatformSpawner.Instance.Platforms[game.Slippy.CurrentPlatformIndex].MyObstacle == null)
                Assert.True(game.Hop());

            // A hop into the wall returns false, ends the round and plays the clip named Death0.
            Assert.False(game.Hop(intoWall: true));
            Assert.Equal(GameState.GameOver, game.State);
            Assert.Equal("Death0", Host.Find("Death").GetComponent<AudioSource>().clip.name);
        }

        [Fact]
        public void ObjectManager_ATimedDestroyOrDeactivatePoolsAnObjectOnce_AFullPoolDestroysItsOldest()
        {
            using Game game = new Game();
            ObjectManager pool = ObjectManager.Instance;
            GameObject prefab = new GameObject("Pooled");
            GameObject reused = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, false, "Reused");
            // Run twice so that an object taken back from the pool can itself be pooled again by a
            // timed destroy.
            for (int round = 0; round < 2; round++)
            {
                // The 0.2-second wait outlasts the 0.1-second delay, so by then the object is
                // inactive and back in the inactive list.
                Assert.True(pool.Destroy(reused, 0.1f));
                game.Run("wait 0.2");
                Assert.False(reused.activeSelf);
                Assert.Contains(reused, pool.InactiveObjects);
                // Instantiating again under the same name hands back the very same pooled object.
                Assert.Same(reused, pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, false, "Reused"));
            }
            pool.Deactivate(reused);
            // A second Deactivate must not add a duplicate entry, so the inactive list holds
            // reused exactly once.
            pool.Deactivate(reused);
            Assert.DoesNotContain(reused, pool.ActiveObjects);
            Assert.Single(pool.InactiveObjects, reused);

            // Fills the inactive list to 128 entries, each filler with its own name.
            while (pool.InactiveObjects.Count < 128)
                pool.Deactivate(pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, false, "Filler" + pool.InactiveObjects.Count));
            GameObject oldest = pool.InactiveObjects[0];
            // Pooling one more past 128 evicts the entry at index 0, the oldest, and destroys it.
            pool.Destroy(pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, false, "Last"));
            Host.Step();
            // Unity's == reports a destroyed object as null. The count staying at 128 shows the
            // new object took the freed place.
            Assert.True(oldest == null);
            Assert.Equal(128, pool.InactiveObjects.Count);
        }

        [Fact]
        public void ScoreManager_TheComboIsCappedAtTenAndResetsToOne()
        {
            using Game game = new Game();
            game.Play();
            // Twelve increments overshoot the cap, so the display stops at 10x; the reset brings
            // it back to 1x.
            for (int i = 0; i < 12; i++)
                ScoreManager.Instance.AddToCombo();

            Assert.Contains("Combo: 10x", game.Screen);
            ScoreManager.Instance.ResetCombo();
            Assert.Contains("Combo: 1x", game.Screen);
        }

        [Fact]
        public void SkinManager_TheRandomSkinIsNeverOneAlreadyOwned()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("TextureLava", "Bought"), ("TextureOcean", "Bought"), ("TextureNight", "Bought") });
            // With the three named texture skins owned, the random pick lands on index 4.
            SkinManager.Instance.GetRandomTextureSkin();
            Assert.Equal(4, SkinManager.Instance.CurrentTextureSkinIndex);

            // A second call finds nothing left to give: it logs the message and keeps index 4.
            SkinManager.Instance.GetRandomTextureSkin();
            Assert.True(game.Logged("No more texture skins"));
            Assert.Equal(4, SkinManager.Instance.CurrentTextureSkinIndex);
        }

        [Fact]
        public void SkinShop_ASkinDearerThanTheWalletIsNotBought()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 499) });
            // The scroll brings the skin at index 2 into view before Buy is pressed; 499 cubes do
            // not cover its price.
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll -1", "click BuyButton");

            // The failed buy leaves the shop open, the skin unowned and the cubes untouched.
            Assert.Equal(GameState.Skin, game.State);
            Assert.False(SkinManager.Instance.GotTextureSkin(2));
            Assert.Equal(499, game.Cubes);
        }

        [Fact]
        public void UIController_BackGoesThroughTheHistoryAndStopsAtTheMainMenu()
        {
            using Game game = new Game();
            // Escape from the shop walks back one step in the history to the main menu.
            game.Run("click ShopButton", "wait 0.5", "key Escape", "wait 0.5");
            Assert.Equal(GameState.MainMenu, game.State);

            // A further Escape at the main menu has no earlier screen to go to, so the state stays
            // put.
            game.Run("key Escape", "wait 0.5");
            Assert.Equal(GameState.MainMenu, game.State);
            // The mission screen's own back button returns to the menu in the same way, and the
            // menu shows the tap prompt in English.
            game.Run("click MissionButton", "wait 0.5", "click MissionBackButton", "wait 0.5");
            Assert.Equal(GameState.MainMenu, game.State);
            Assert.Contains("TapToPlay: Tap to play", game.Screen);
        }

        [Fact]
        public void Localization_AnUnsupportedDeviceLanguageFallsBackToEnglish_AMissingKeyIsNotFound()
        {
            using Game game = new Game(firstPlay: true, language: SystemLanguage.Unknown);

            Assert.Contains("TapToPlay: Tap to play", game.Screen);
            // A missing key returns the fixed not-found string instead of throwing.
            Assert.Equal("Localized text not found!", LocalizationController.Instance.GetLocalizedValue("no_such_key"));
        }
    }
}
