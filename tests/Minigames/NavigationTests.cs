/*
 * Moves between Home and the minigames through the player's buttons, and checks energy, coins,
 * saving, pausing, interstitials and the energy dialog. Play opens the games tab and a game; Go
 * presses one button. Both wait a second so scene loads can finish. The later facts check the
 * scene router, the score tiers and the timer on their own, with a Host reset and a new
 * GameAssets.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Minigames.Common.Timer;
using GoogleMobileAds.Api;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Minigames
{
    /// <summary>Going from Home to a minigame and back: navigation, energy, pause, the end panel.</summary>
    public class NavigationTests
    {
        private static Player.GameAssets Assets => Player.Game.Assets;

        private static void Play(string button)
        {
            Assert.True(Host.Press("GamesTab"));
            Assert.True(Host.Press(button));
            Host.Wait(1);
        }

        private static void Go(string button)
        {
            Assert.True(Host.Press(button));
            Host.Wait(1);
        }

        [Fact]
        public void A_trip_to_ColourStars_and_back_pays_the_game_saves_and_every_third_return_shows_an_interstitial()
        {
            // A fresh data folder is passed in so the save file can be looked for in it.
            var data = Home.Home.NewDataFolder();
            var status = Home.Home.Start(data).Status;
            Play("PlayColourStars");
            Assert.Equal("ColourStars", Host.ActiveSceneName);
            Assert.True(File.Exists(Path.Combine(data, "PlayerData.dat")));
            Assert.Equal(1, Time.timeScale);
            Assert.False(status.IsAsleep);

            Go("PauseButton");
            Assert.Equal(0, Time.timeScale);
            Go("Resume");
            Assert.Equal(1, Time.timeScale);

            var board = Host.LiveComponents().OfType<ModelHolder>().Single().Board;
            // Row i/3 and column i%3 pick each colour: i=5 sets colours[1,2]=2 before pressing
            // Tile21. No row, column or diagonal of the table holds three equal colours.
            int[,] colours = { { 1, 2, 1 }, { 2, 1, 2 }, { 2, 1, 2 } };
            for (int i = 0; i < 9; i++)
            {
                // The next piece's colour is set before each press, so the board fills in a known
                // pattern.
                board.Next.Colors[0] = colours[i / 3, i % 3];
                Assert.True(Host.Press($"Tile{i % 3}{i / 3}"));
                // One frame after each press lets the tile be placed before the next colour is
                // set.
                Host.Frame(Host.FrameTime);
            }
            Assert.Equal("Game over", Home.Home.Text("Title"));
            // After the game the energy is 70.
            Assert.Equal(70, status.Stats.Energy.Value);

            Go("Home");
            Assert.Equal("Home", Host.ActiveSceneName);
            // The bar shows the energy of 70 as 0.7.
            Assert.Equal(0.7f, Host.Find("EnergyBar").GetComponent<Slider>().value, 3);
            // The second and third returns come after this; no interstitial has been shown until
            // the third.
            for (int trip = 2; trip <= 3; trip++)
            {
                Assert.Equal(0, MobileAds.InterstitialsShown);
                Play("PlayColourStars");
                Assets.MinigameEnd.Raise();
                Go("Home");
            }
            Assert.Equal(1, MobileAds.InterstitialsShown);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void A_tired_unicorn_gets_the_energy_dialog_buys_the_potion_when_it_can_and_otherwise_goes_home()
        {
            var status = Home.Home.Start().Status;
            // At 5 energy, starting a game opens the energy dialog on Home instead of loading
            // ColourStars.
            status.Stats.Energy.Value = 5;
            Play("PlayColourStars");
            Assert.Equal("Home", Host.ActiveSceneName);
            Assert.Equal("30", Home.Home.Text("EnergyPrice"));

            Go("BuyEnergy");
            Assert.Equal("ColourStars", Host.ActiveSceneName);
            Assert.Equal(55, status.Stats.Energy.Value);
            // The potion costs 30, leaving 70 coins.
            Assert.Equal(70, status.Coins.Amount);

            status.Stats.Energy.Value = 5;
            // Taking 65 leaves 5 coins, less than the price of 30, so Buy opens the purchase
            // dialog instead.
            status.Coins.Take(65);
            Assets.MinigameEnd.Raise();
            Go("Replay");
            Assert.NotNull(Host.Find("EnergyDialog"));
            Go("BuyEnergy");
            Assert.NotNull(Host.Find("PurchaseDialog"));
            Go("Cancel");
            Go("GoHome");
            Assert.Null(Host.Find("EnergyDialog"));
            Assert.Equal("Home", Host.ActiveSceneName);
        }

        [Fact]
        public void The_router_drops_loads_asked_during_a_transition_and_a_load_resets_the_time_scale()
        {
            Home.Home.Start();
            // The time scale is set to 0 first, so the load must set it back to 1.
            Time.timeScale = 0;
            SceneRouter.Instance.LoadScene("ColourStars");
            // The second load is asked for while the first transition is running and is dropped.
            SceneRouter.Instance.LoadScene("Home");
            Host.Wait(1);

            Assert.Equal("ColourStars", Host.ActiveSceneName);
            Assert.Equal(1, Time.timeScale);
            // The second wait makes sure the dropped Home load does not arrive late.
            Host.Wait(1);
            Assert.Equal("ColourStars", Host.ActiveSceneName);
        }

        /// <summary>
        /// Tiers begin at 50, 150 and 300, and coins are points divided by 10 with the remainder
        /// dropped: 49 gives 4.
        /// </summary>
        [Theory]
        [InlineData(49, 0, 4)]
        [InlineData(50, 1, 5)]
        [InlineData(149, 1, 14)]
        [InlineData(150, 2, 15)]
        [InlineData(299, 2, 29)]
        [InlineData(300, 3, 30)]
        public void The_tier_starts_at_each_boundary_and_the_coins_divide_the_score(int points, int tier, int coins)
        {
            Host.Reset();
            var score = new Player.GameAssets().ColourStarsScore;
            score.Reset();
            score.Add(points);
            Assert.Equal(tier, score.GetTier());
            Assert.Equal(coins, score.Coins);
        }

        [Fact]
        public void The_score_never_goes_below_zero_and_the_timer_ends_once_at_zero()
        {
            Host.Reset();
            var score = new Player.GameAssets().ColourStarsScore;
            score.Reset();
            score.Add(3);
            // 3 - 5 would be -2; the score is held at 0.
            score.Add(-5);
            Assert.Equal(0, score.Score);

            // The timer starts with 3 seconds, set in its private _time field.
            var timer = Host.Asset<MinigameTimer>("Timer", t => t.Set("_time", 3));
            int elapsed = 0, ended = 0;
            timer.OnTimeElapsed += () => elapsed++;
            timer.OnTimerEnded += () => ended++;
            timer.Reset();
            timer.ReduceOneSecond();
            timer.ReduceOneSecond();
            Assert.Equal(0, ended);
            timer.ReduceOneSecond();
            // Each of the three seconds raises OnTimeElapsed, and OnTimerEnded is raised once, at
            // zero.
            Assert.Equal((3, 1, 0), (elapsed, ended, timer.Time));
        }
    }
}
