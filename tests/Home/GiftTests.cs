/*
 * Drives the video gift on a booted Home scene and the AdManager rules beneath it, using MobileAds
 * flags to fail loads or close a video early. OpenGift is the common path: open the gift panel,
 * play the video, then see the loader after one second and the gift about a second later. The gift
 * pays either 25 coins or 2 cakes, chosen by a UnityEngine.Random roll that one theory pins with a
 * seed. The last two tests check the rewarded-video retry schedule and how interstitial calls are
 * counted.
 */
using System;
using System.Linq;
using Assets.Scripts.Common.Advertising;
using Assets.Scripts.Home.States;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Tests.Home
{
    /// <summary>The gift for a video on Home, and the ad rules it rests on.</summary>
    public class GiftTests
    {
        /// <summary>
        /// Cake count in the live manager's inventory, which boots at one.
        /// </summary>
        private static int Cakes => Home.Manager.Inventory.Items.Single(i => i.Id == "cake").Quantity;

        private static void OpenGift()
        {
            Assert.True(Host.Press("GiftButton"));
            Host.Frame(Host.FrameTime);
            Assert.True(Host.Press("PlayVideo"));
            // After 1 s the loader is up; after 1.1 s more the earned gift has replaced it.
            Host.Wait(1);
            Assert.NotNull(Host.Find("Loader"));
            Host.Wait(1.1f);
            Assert.NotNull(Host.Find("Gift"));
            Assert.Null(Host.Find("Loader"));
        }

        [Fact]
        public void A_video_earns_the_gift_and_one_tap_applies_one_reward()
        {
            var coins = Home.Start().Status.Coins;
            OpenGift();
            Assert.Null(Host.Find("Instructions"));

            Assert.True(Host.Press("Gift"));
            // Either reward may come. 25 coins take 100 to 125, or 2 cakes take 1 to 3, and the
            // quantity label matches.
            var gold = coins.Amount == 125;
            Assert.True(gold || Cakes == 3);
            Assert.Equal(gold ? "x25" : "x2", Home.Text("RewardQuantity"));
            Assert.Equal(1, Host.Find("ConfettiLeft").GetComponent<ParticleSystem>().Plays);
            // A second tap on the same gift pays nothing more, so the amounts stay as they were
            // after the first tap.
            Assert.True(Host.Press("Gift"));
            Assert.Equal(gold ? 125 : 100, coins.Amount);
            Assert.Equal(gold ? 1 : 3, Cakes);

            // Reopening after a close shows the instructions again and no gift, so each video
            // earns one gift.
            Assert.True(Host.Press("CloseGift"));
            Assert.True(Host.Press("GiftButton"));
            Assert.NotNull(Host.Find("Instructions"));
            Assert.Null(Host.Find("Gift"));
        }

        [Fact]
        public void Without_a_loaded_video_the_gift_button_hides_and_playing_shows_the_error_and_gives_nothing()
        {
            var coins = Home.Start().Status.Coins;
            // With loads failing, the reload leaves no video and the gift button hides.
            MobileAds.FailLoads = true;
            AdManager.Instance.LoadRewardedVideo();
            Assert.Null(Host.Find("GiftButton"));

            // Forces the reward panel active so PlayVideo can be pressed anyway. With no video the
            // error message shows and coins stay at 100.
            Host.LiveComponents().OfType<UnicornVideoRewardController>().Single().gameObject.SetActive(true);
            Host.Wait(0.1f);
            Assert.True(Host.Press("PlayVideo"));

            Assert.NotNull(Host.Find("ErrorMessage"));
            Assert.Null(Host.Find("Gift"));
            Assert.Equal(100, coins.Amount);
        }

        [Fact]
        public void A_video_closed_before_its_reward_gives_nothing_and_the_next_one_loads()
        {
            var coins = Home.Start().Status.Coins;
            Assert.True(Host.Press("GiftButton"));
            Host.Frame(Host.FrameTime);
            Assert.True(Host.Press("PlayVideo"));

            // Closes the video before its reward. The 2.5 s wait gives the reload time, after
            // which a new video is loaded.
            MobileAds.CloseRewardedAd();
            Host.Wait(2.5f);

            Assert.Null(Host.Find("Gift"));
            Assert.Equal(100, coins.Amount);
            Assert.True(AdManager.Instance.RewardedVideoLoaded);
        }

        /// <summary>
        /// The coin reward's cumulative chance is 70: a roll of 69 is below it and picks coins,
        /// while 70 is not below it and falls through to the cakes.
        /// </summary>
        [Theory]
        [InlineData(69, 125, 1)]
        [InlineData(70, 100, 3)]
        public void The_gift_roll_picks_the_reward_whose_cumulative_chance_first_exceeds_it(int roll, int coins, int cakes)
        {
            var status = Home.Start().Status;
            OpenGift();
            // The stand-in's Random draws from System.Random; a seed whose first draw is the roll.
            UnityEngine.Random.InitState(Enumerable.Range(0, 100000).First(s => new System.Random(s).Next(0, 100) == roll));

            // The roll is drawn at this tap, after the seed has been set.
            Host.Press("Gift");

            Assert.Equal(coins, status.Coins.Amount);
            Assert.Equal(cakes, Cakes);
        }

        [Fact]
        public void A_failed_video_load_retries_four_times_with_growing_delays_and_a_missing_video_calls_the_error()
        {
            Home.Start();
            var notices = 0;
            // Counts RewardedVideoReady raises. The finally block removes the handler, so later
            // tests do not count into it.
            Action notice = () => notices++;
            AdManager.RewardedVideoReady += notice;
            try
            {
                MobileAds.FailLoads = true;
                AdManager.Instance.LoadRewardedVideo();
                // Cumulative times of 4.8, 5.2, 14.8, 15.2, 30.2, 50.2 and 110.2 s put the
                // attempts at 0, 5, 15, 30 and 50 s. That is a first try and then four retries 5,
                // 10, 15 and 20 s apart, each raising the event once, with none after.
                foreach (var (wait, expected) in new[] { (4.8f, 1), (0.4f, 2), (9.6f, 2), (0.4f, 3), (15, 4), (20, 5), (60, 5) })
                {
                    Host.Wait(wait);
                    Assert.Equal(expected, notices);
                }

                var errors = 0;
                // No video is loaded, so the show calls the error callback once before it returns
                // and never calls the reward.
                AdManager.Instance.ShowRewardedAd(() => Assert.Fail("no video"), () => errors++);
                Assert.Equal(1, errors);
            }
            finally
            {
                AdManager.RewardedVideoReady -= notice;
            }
        }

        [Fact]
        public void An_interstitial_shows_on_every_third_call_while_one_is_loaded_and_a_closed_one_is_replaced()
        {
            Home.Start();
            var ads = AdManager.Instance;
            // The first two calls show nothing, and the third shows the loaded interstitial.
            ads.ShowAd();
            ads.ShowAd();
            Assert.Equal(0, MobileAds.InterstitialsShown);
            // Loads now fail, so the ad closed after the third call is not replaced and the next
            // three calls show nothing.
            MobileAds.FailLoads = true;
            ads.ShowAd();
            Assert.Equal(1, MobileAds.InterstitialsShown);

            for (int i = 0; i < 3; i++) ads.ShowAd();
            Assert.Equal(1, MobileAds.InterstitialsShown);

            // Once loads work, 5.5 s is enough for a replacement to load. The next call shows it
            // at once, and three calls after that give one more show.
            MobileAds.FailLoads = false;
            Host.Wait(5.5f);
            ads.ShowAd();
            Assert.Equal(2, MobileAds.InterstitialsShown);
            for (int i = 0; i < 3; i++) ads.ShowAd();
            Assert.Equal(3, MobileAds.InterstitialsShown);
        }
    }
}
