/*
 * Plays the game end to end through the Game helper, with one xUnit fact per feature. Each fact
 * builds a fresh Game with its own temporary saved data, seed and language, and disposes it when
 * done. The tests mostly drive the game as a user would, through the host's text commands (tap,
 * wait, click, key, scroll), single Host.Step frames and Host.Find. They then read back the screen
 * text, PlayerPrefs and the game's singletons. Those singletons, Time, AudioListener and
 * StandInStore.Paid are global, so the assembly turns off parallel test runs and each fact starts
 * from its own new Game.
 */
using System;
using System.Globalization;
using System.Linq;
using DraraLix.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

namespace SlippyTests
{
    /// <summary>One test per job of the game, played through the example's scene as a user would.</summary>
    public class JobTests
    {
        /// <summary>
        /// Danish is passed as the device language, so the tap prompt must come out translated
        /// without any choice in the language panel.
        /// </summary>
        [Fact]
        public void Start_MainMenuShowsBestScoreAndCubesInTheDevicesLanguage()
        {
            using Game game = new Game(firstPlay: true, language: SystemLanguage.Danish, prefs: new (string, object)[] { ("INGDHGR", 12), ("OMGTRNH", 5), ("OMGTRNHNGFKG", 2) });

            Assert.Equal(GameState.MainMenu, game.State);
            Assert.Contains("BestScore: 12", game.Screen);
            Assert.Contains("GCubes: 7", game.Screen);
            Assert.Contains("TapToPlay: Tryk for at spille", game.Screen);
        }

        [Fact]
        public void Play_EachLandingOnTheNextPlatformAddsTheCombo()
        {
            using Game game = new Game();
            game.Play();

            Assert.Equal(GameState.InGame, game.State);
            Platform first = PlatformSpawner.Instance.Platforms[0];
            // After Play, Slippy rests 0.3 above the first platform's jump point; precision 1
            // compares only to one decimal place, so small landing drift still passes.
            Assert.Equal(first.JumpPoint.position.y + 0.3f, game.Slippy.transform.position.y, 1);
            for (int hop = 1; hop <= 6; hop++)
            {
                int score = ScoreManager.Instance.CurrentScore;
                Assert.True(game.Hop());
                Assert.Equal(hop, game.Slippy.CurrentPlatformIndex);
                // The score gained by each hop must equal the combo as read after the landing, so
                // a hop at combo 1 adds exactly 1.
                Assert.Equal(score + ScoreManager.Instance.CurrentCombo, ScoreManager.Instance.CurrentScore);
            }
            Assert.Contains("Score: " + ScoreManager.Instance.CurrentScore, game.Screen);
            // At least one spawned platform faces away from world forward, so the path turns
            // rather than running straight.
            Assert.Contains(PlatformSpawner.Instance.Platforms, p => p.transform.forward != Vector3.forward);
        }

        [Fact]
        public void Walls_MoveAndPassingOneRaisesTheComboUntilItsTimerRunsOut()
        {
            using Game game = new Game();
            game.Play();
            Transform wall = null;
            // Hops until some obstacle's first child has its renderer enabled, which is taken as a
            // wall being shown.
            while (wall == null && game.Hop())
                wall = PlatformSpawner.Instance.Obstacles.Select(o => o.transform.GetChild(0)).FirstOrDefault(w => w.GetComponent<MeshRenderer>().enabled);
            float low = wall.position.y, high = low;
            // Samples the wall's height twelve times, 0.1 s apart (1.2 s in all); a spread of more
            // than 5 units between lowest and highest shows that it moves.
            for (int i = 0; i < 12; i++)
            {
                game.Run("wait 0.1");
                low = Math.Min(low, wall.position.y);
                high = Math.Max(high, wall.position.y);
            }
            Assert.True(high - low > 5f);

            // Hops until the combo leaves 1; the wall just passed must then be hidden and the
            // combo shown as 2x.
            while (ScoreManager.Instance.CurrentCombo == 1)
                Assert.True(game.Hop());
            Assert.False(wall.GetComponent<MeshRenderer>().enabled);
            Assert.Contains("Combo: 2x", game.Screen);

            // Hops while the difficulty is still exactly 100, then waits 2.2 s with no hop so the
            // combo's timer can run out and drop it back to 1.
            while (DifficultyManager.Instance.CurrentDifficulty == 100f)
                Assert.True(game.Hop());
            game.Run("wait 2.2");
            Assert.Equal(1, ScoreManager.Instance.CurrentCombo);
        }

        [Fact]
        public void Death_GameOverShowsScoreAndSavedBest_ThenATapGoesBackToTheMenu()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 3) });
            game.Play();
            game.Hop();
            game.Hop();
            // The score is taken before dying so it can be compared with the game-over texts and
            // the saved best.
            int score = ScoreManager.Instance.CurrentScore;
            game.WaitForDeath();

            Assert.Equal(GameState.GameOver, game.State);
            ParticleSystem particles = Host.Find("DeathParticle(Clone)").GetComponent<ParticleSystem>();
            Transform at = particles.transform;
            // Places one particle at world height -3 moving up, converted into the emitter's local
            // space, then steps a single frame.
            particles.SetParticles(new[] { new ParticleSystem.Particle { position = at.InverseTransformPoint(new Vector3(at.position.x, -3f, at.position.z)), velocity = Vector3.up } }, 1);
            Host.Step();
            ParticleSystem.Particle[] alive = new ParticleSystem.Particle[particles.maxParticles];
            Assert.Equal(1, particles.GetParticles(alive));
            // After that frame the live particle must sit at world y -0.9, to three decimals, not
            // where it was placed.
            Assert.Equal(-0.9f, at.TransformPoint(alive[0].position).y, 3);
            game.Run("wait 1.5");
            Assert.Contains("GameOverScore: " + score, game.Screen);
            Assert.Contains("GameOverBest: " + score, game.Screen);
            Assert.Contains("GCubesTotalCount: 3", game.Screen);
            // The saved value must already equal the round's score at game over, before any tap
            // returns to the menu.
            Assert.Equal(score, PlayerPrefs.GetInt("INGDHGR"));
            game.Run("wait 1", "tap", "wait 0.5");
            Assert.Equal(GameState.MainMenu, game.State);
            Assert.Contains("BestScore: " + score, game.Screen);
            ObjectManager pool = ObjectManager.Instance;
            // Union drops duplicates, so equal counts prove that no pooled object is listed as
            // both active and inactive.
            Assert.Equal(pool.ActiveObjects.Count + pool.InactiveObjects.Count, pool.ActiveObjects.Union(pool.InactiveObjects).Count());
        }

        [Fact]
        public void Continue_FiveCubesOrARewardedAdPutSlippyOnTheNextPlatformOnceARound()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 7) });
            game.Play();
            game.Hop();
            game.WaitForDeath();
            int dead = game.Slippy.CurrentPlatformIndex;
            // Waits 1.5 s for the game-over panel before clicking; the continue must put Slippy
            // one platform past the one he died on.
            game.Run("wait 1.5", "click ContinueCubesButton", "wait 1");

            Assert.False(game.Slippy.IsDead);
            Assert.Equal(dead + 1, game.Slippy.CurrentPlatformIndex);
            // The seeded 7 cubes drop to 2, the five cubes the continue costs.
            Assert.Equal(2, game.Cubes);
            game.Hop();
            game.WaitForDeath();
            game.Run("wait 1.5");
            // A continue was already used this round, so the second death offers no ad continue,
            // and the host answers the click with this message.
            Assert.Equal("No button 'ContinueAdButton' to click.", game.Run("click ContinueAdButton"));

            // A tap back to the menu and a new round, where the ad continue is offered again.
            game.Run("wait 1", "tap", "wait 0.5");
            game.Play();
            game.Hop();
            game.WaitForDeath();
            game.Run("wait 1.5", "click ContinueAdButton", "wait 1");
            Assert.False(game.Slippy.IsDead);
            Assert.Equal(GameState.InGame, game.State);
            // Cubes stand at 12 here, up from 2 after the earlier continue.
            Assert.Equal(12, game.Cubes);
        }

        [Fact]
        public void Wallet_TheTenthPlatformsCubeIsEarnedAndKeptAcrossRuns()
        {
            using Game game = new Game();
            game.Play();
            // Index 9 is the tenth platform; the 0.5 s wait lets its cube be counted as one earned
            // cube.
            while (game.Slippy.CurrentPlatformIndex < 9)
                Assert.True(game.Hop());
            game.Run("wait 0.5");
            Assert.Equal(1, SlippyWallet.Instance.EarnedCubes);

            // A restart reloads the saved data, so the earned cube is still shown on the menu.
            game.Start();
            Assert.Contains("GCubes: 1", game.Screen);
            Assert.DoesNotContain("CheatCubesButton", game.Screen);
            // The cheat button is not on screen until the C key is pressed; one click then takes
            // the wallet from 1 to 51.
            game.Run("key C", "click CheatCubesButton");
            Assert.Contains("GCubes: 51", game.Screen);
        }

        [Fact]
        public void SkinShop_BrowseBuyApplyAndBackRestoresTheAppliedSkin()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 600) });
            // Opening the skin screen and pressing Escape returns to the menu, shown by the
            // English tap prompt.
            game.Run("click SkinsButton", "wait 0.1", "key Escape", "wait 0.5");
            Assert.Contains("TapToPlay: Tap to play", game.Screen);
            // Scrolling -1 from the opening position lands on Lava, skin index 2, which is
            // previewed on Slippy's texture offset before it is bought.
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll -1");

            Assert.Contains("SkinName: Lava", game.Screen);
            Assert.Contains("Price: 500", game.Screen);
            Assert.Equal(SkinManager.Instance.GetTextureSkin(2).TextureAtlasOffset, game.Slippy.GetComponentInChildren<MeshRenderer>().material.mainTextureOffset);
            game.Run("click BuyButton", "wait 0.5");
            Assert.Equal(GameState.MainMenu, game.State);
            // 600 cubes minus the 500 price leaves 100, and buying returns to the main menu.
            Assert.Equal(100, game.Cubes);
            Assert.True(SkinManager.Instance.GotTextureSkin(2));

            // Browsing to Slippy and leaving with Back does not apply it: the bought skin 2 stays
            // the current one.
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll 1");
            Assert.Contains("SkinName: Slippy", game.Screen);
            game.Run("click SkinBackButton", "wait 0.5");
            Assert.Equal(2, SkinManager.Instance.CurrentTextureSkinIndex);
            // Clicking Apply before Back makes the browsed skin, index 1, the current one.
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll 1", "click ApplyButton", "click SkinBackButton");
            Assert.Equal(1, SkinManager.Instance.CurrentTextureSkinIndex);
        }

        [Fact]
        public void LootBox_TheClawWinsAnUnownedSkin_FreeTheFirstTimeThenForTheBoxPrice()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 450) });
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll 1", "click BuyButton", "wait 0.5", "click RewardBackButton", "wait 6");
            Assert.Equal(GameState.Skin, game.State);
            game.Run("scroll SkinScroll 1", "click BuyButton", "wait 6");

            Assert.Equal(GameState.Reward, game.State);
            int won = SkinManager.Instance.CurrentTextureSkinIndex;
            // The won skin must have an index above 1, be owned afterwards and be the current
            // skin.
            Assert.True(won > 1 && SkinManager.Instance.GotTextureSkin(won));
            // Cubes are still at 450, so this win cost nothing.
            Assert.Equal(450, game.Cubes);
            game.Run("click RewardApplyButton", "wait 0.5");
            Assert.Equal(GameState.Skin, game.State);

            for (int i = 0; i < won; i++)
                game.Run("scroll SkinScroll 1");
            game.Run("click BuyButton", "wait 6");
            int second = SkinManager.Instance.CurrentTextureSkinIndex;
            Assert.NotEqual(won, second);
            Assert.True(second > 1 && SkinManager.Instance.GotTextureSkin(second));
            // This claw cost 200 cubes (450 down to 250) and won a different skin from the first.
            Assert.Equal(250, game.Cubes);
        }

        [Fact]
        public void SkinsOnTheWorld_PlatformsLightsWallsShadowsParticlesAndSlippyTakeTheAppliedSkin()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("OMGTRNH", 500) });
            // Buys skin 2 with 500 cubes before play, so the whole round is built with it applied.
            game.Run("click SkinsButton", "wait 0.5", "scroll SkinScroll -1", "click BuyButton", "wait 0.5");
            TextureSkin skin = SkinManager.Instance.GetTextureSkin(2);
            game.Play();
            // Hops until an obstacle exists, so the wall and shadow colours can be checked.
            while (PlatformSpawner.Instance.Obstacles.Count == 0)
                Assert.True(game.Hop());

            // Each world part's material colour must equal the matching colour in the applied
            // skin's WorldSkin.
            Assert.Equal(skin.WorldSkin.Platform, PlatformSpawner.Instance.Platforms.Last().GetComponent<MeshRenderer>().material.color);
            Assert.Equal(skin.WorldSkin.Platform, PlatformSpawner.Instance.PlatformBases.Last().GetComponentInChildren<MeshRenderer>().material.color);
            BaseObstacle wall = PlatformSpawner.Instance.Obstacles[0];
            Assert.Equal(skin.WorldSkin.Obstacle, wall.transform.GetChild(0).GetComponent<MeshRenderer>().material.color);
            Assert.Equal(skin.WorldSkin.Shadow, wall.GetComponentInChildren<ObstacleShadow>().GetComponent<MeshRenderer>().material.color);
            Assert.Equal(skin.WorldSkin.Shadow, PlatformSpawner.Instance.Platforms.Last().GetComponentInChildren<PlatformShadow>().GetComponent<MeshRenderer>().material.color);
            Assert.Equal(skin.TextureAtlasOffset, game.Slippy.GetComponentInChildren<MeshRenderer>().material.mainTextureOffset);
            game.WaitForDeath();
            // The death particle only appears once Slippy dies, so its colour is checked after
            // WaitForDeath.
            Assert.Equal(skin.WorldSkin.DeathParticle, Host.Find("DeathParticle(Clone)").GetComponent<ParticleSystemRenderer>().material.color);
        }

        [Fact]
        public void DailyMission_ProgressPopsUpInGameAndIsRewardedAtGameOver()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("GFNJHTRNFGN", 0), ("RGNGIHNGREKG", DateTime.Today.ToString(CultureInfo.InvariantCulture)), ("NMKGFGSB", 24), ("NJGNTRRTHN", 5) });
            game.Run("click MissionButton", "wait 0.5");
            Assert.Contains("MissionName: Jumper", game.Screen);
            Assert.Contains("MissionCurrent: 24", game.Screen);
            game.Run("click MissionBackButton", "wait 0.5");

            game.Play();
            Assert.Contains("MissionProgress: 24", game.Screen);
            Assert.True(game.Hop());
            // One landing raises the in-game progress from 24 to 25, shown after a 0.3 s wait.
            game.Run("wait 0.3");
            Assert.Contains("MissionProgress: 25", game.Screen);
            game.WaitForDeath();
            game.Run("wait 3");
            // Three seconds after game over the finished mission has paid out, leaving 20 earned
            // cubes, and it counts as completed.
            Assert.Equal(20, SlippyWallet.Instance.EarnedCubes);
            Assert.True(DailyMissionController.Instance.IsDailyMissionCompleted());
        }

        [Fact]
        public void Localization_TheLanguagePanelSwitchesTextsAndMissionNames()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("GFNJHTRNFGN", 0), ("RGNGIHNGREKG", DateTime.Today.ToString(CultureInfo.InvariantCulture)) });
            // The language picked in the panel changes the panel title at once, and the menu
            // prompt and mission name after Back.
            game.Run("click LanguageButton", "wait 0.5", "click Danish", "wait 0.1");

            Assert.Contains("LanguageTitle: Sprog", game.Screen);
            game.Run("click LanguageBackButton", "wait 0.5");
            Assert.Contains("TapToPlay: Tryk for at spille", game.Screen);
            game.Run("click MissionButton", "wait 0.5");
            Assert.Contains("MissionName: Hopper", game.Screen);
            // The choice survives a restart, although the device language is English.
            game.Start();
            Assert.Contains("TapToPlay: Tryk for at spille", game.Screen);
        }

        [Fact]
        public void Sound_TheSoundButtonMutesAndUnmutesAcrossRuns_AndClipsPlay()
        {
            using Game game = new Game();
            Assert.True(Host.Find("MenuMusic").GetComponent<AudioSource>().isPlaying);
            game.Run("click SoundButton");
            // Muting sets the global AudioListener.volume to 0; after a restart it is still 0 and
            // the button shows the SoundOff sprite.
            Assert.Equal(0f, AudioListener.volume);

            game.Start();
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("SoundOff", Host.Find("SoundButton").GetComponent<Image>().sprite.name);
            game.Run("click SoundButton");
            Assert.Equal(1f, AudioListener.volume);
            // A tap and 0.6 s reach the first landing, whose clip must be playing; 2 s later
            // Layer1 must be playing too.
            game.Run("tap", "wait 0.6");
            Assert.True(Host.Find("Land").GetComponent<AudioSource>().isPlaying);
            game.Run("wait 2");
            Assert.True(Host.Find("Layer1").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void Tutorial_OnTheFirstPlayTapPromptsFreezeTimeUntilItIsComplete()
        {
            using Game game = new Game(firstPlay: true);
            game.Run("tap");
            // Each of the three prompts freezes time: the loop steps frames (at most 300) until
            // timeScale reaches 0.
            for (int prompt = 1; prompt <= 3; prompt++)
            {
                for (int frame = 0; frame < 300 && Time.timeScale > 0f; frame++)
                    Host.Step();
                Assert.Equal(0f, Time.timeScale);
                // The first two prompts show the tap text and the third shows the corner finger
                // instead.
                Assert.Equal(prompt < 3, game.Screen.Contains("TapText: Tap to jump"));
                Assert.Equal(prompt == 3, Host.Find("CornerFinger").activeSelf);
                float time = Time.time;
                // While time is frozen, a 1 s wait must leave Time.time unchanged; the tap then
                // restores timeScale to 1.
                game.Run("wait 1");
                Assert.Equal(time, Time.time);
                game.Run("tap");
                Assert.Equal(1f, Time.timeScale);
            }
            Assert.True(EventContainer.Instance.TutorialComplete);
            // After the tutorial is complete, a hop must no longer freeze time.
            Assert.True(game.Hop());
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Social_SignInUnlocksTheFirstJumpAndTheBestScoreComesBackAtTheNextSignIn()
        {
            using Game game = new Game();
            // Host.Click is called directly, not through Run, so the loading panel can be seen
            // while sign-in is still pending; the 1 s wait then ends it.
            Host.Click("AchievementsButton");
            Assert.True(Host.Find("LoadingPanel").activeSelf);
            game.Run("wait 1");
            Assert.False(Host.Find("LoadingPanel").activeSelf);
            Assert.True(Social.localUser.authenticated);
            // ExceptionCount must still be 0, so nothing on the sign-in path threw.
            Assert.Equal(0, Host.ExceptionCount);

            game.Play();
            game.Hop();
            game.Run("wait 0.1");
            Assert.True(DraraLix.Core.AchievementManager.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_FIRST_JUMP").completed);
            game.WaitForDeath();
            int best = ScoreManager.Instance.CurrentScore;
            Assert.True(best > 0);
            // Opening achievements after the round logs each achievement's state, and that log
            // must show the first jump as completed.
            game.Run("wait 2.5", "tap", "wait 0.5", "click AchievementsButton");
            Assert.True(game.Logged("YOUR_ACHIEVEMENT_ID_FIRST_JUMP: completed"));

            // Wiping the prefs drops the local best to 0; opening the leaderboards after the
            // restart must bring the round's best back.
            PlayerPrefs.DeleteAll();
            game.Start();
            Assert.Contains("BestScore: 0", game.Screen);
            game.Run("click LeaderboardsButton", "wait 1");
            Assert.Contains("BestScore: " + best, game.Screen);
        }

        [Fact]
        public void CurrencyShop_APackIsCreditedOnlyWhenPaid_TheVideoGivesEarnedCubes()
        {
            using Game game = new Game();
            // StandInStore.Paid is false here (Game.Dispose resets it after each test), so this
            // purchase fails as declined and credits nothing.
            game.Run("click ShopButton", "wait 0.5", "click Pack_500gcubes");

            Assert.True(game.Logged("Purchase failed with reason:PaymentDeclined"));
            Assert.Equal(0, game.Cubes);
            // With Paid set, the same click credits 500 bought cubes and returns to the menu.
            StandInStore.Paid = true;
            game.Run("click Pack_500gcubes", "wait 0.5");
            Assert.Equal(500, SlippyWallet.Instance.BoughtCubes);
            Assert.Equal(GameState.MainMenu, game.State);
            Assert.Contains("GCubes: 500", game.Screen);

            game.Run("click ShopButton", "wait 0.5", "click FreeCubesButton");
            // The free-cubes button grants 10 earned cubes.
            Assert.Equal(10, SlippyWallet.Instance.EarnedCubes);

            game.Run("click CurrencyBackButton", "wait 0.5");
            // Four short rounds are played first; afterwards the video reward button adds 10 more
            // earned cubes (10 to 20) and leaves the game in the currency shop.
            for (int round = 0; round < 4; round++)
            {
                game.Play();
                game.Hop();
                game.WaitForDeath();
                game.Run("wait 2.5", "tap", "wait 0.5");
            }
            game.Run("click VideoRewardButton");
            Assert.Equal(GameState.CurrencyShop, game.State);
            Assert.Equal(20, SlippyWallet.Instance.EarnedCubes);
        }

        [Fact]
        public void Reset_TheResetButtonClearsTheSavedData()
        {
            using Game game = new Game(prefs: new (string, object)[] { ("INGDHGR", 40), ("OMGTRNH", 9) });
            // Key C is pressed first, as before the cheat button; the reset removes the saved
            // keys, so after a restart the best and cubes both show 0.
            game.Run("key C", "click ResetButton");

            Assert.False(PlayerPrefs.HasKey("INGDHGR"));
            game.Start();
            Assert.Contains("BestScore: 0", game.Screen);
            Assert.Contains("GCubes: 0", game.Screen);
        }

        [Fact]
        public void Analytics_GameEventsAreLogged()
        {
            using Game game = new Game();
            game.Play();
            game.Hop();
            game.WaitForDeath();
            // The three events span the round's start, the death and the tap after game over.
            game.Run("wait 2.5", "tap");

            Assert.True(game.Logged("Analytics event: GameStarted"));
            Assert.True(game.Logged("Analytics event: PlayerDied"));
            Assert.True(game.Logged("Analytics event: PlayerRestarted"));
        }
    }
}
