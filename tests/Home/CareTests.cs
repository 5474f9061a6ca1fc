/*
 * Plays care on a booted Home scene through simulated drags, swipes, clicks and waits, then checks
 * the inventory, stats, coins, dirt alpha and animator triggers that follow. Two tests skip the
 * scene. They build Player.GameAssets after Host.Reset to pin down the consumable and
 * secondary-stat rules the scene relies on. Each scene test starts from Home.Start, so counts such
 * as three apples, one cake and 100 coins are boot values. The helpers at the top look objects up
 * by name in the running scene, so they work only after a Home scene is booted.
 */
using System;
using System.Linq;
using Anima2D;
using Assets.Scripts.Unicorn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Home
{
    /// <summary>Feeding, cleaning and patting the unicorn on Home, and the rules they rest on.</summary>
    public class CareTests
    {
        /// <summary>
        /// A world point on the unicorn's body. Drops and clicks aimed here reach it, while (2.5,
        /// 2) in the first test lands off it.
        /// </summary>
        private static readonly Vector2 OnTheUnicorn = new Vector2(0, -0.8f);

        /// <summary>
        /// Single throws unless exactly one inventory entry has the id, so a mistyped id fails the
        /// test instead of reading a wrong item.
        /// </summary>
        private static Consumable Item(UnicornGameManager manager, string id) => manager.Inventory.Items.Single(i => i.Id == id);

        /// <summary>
        /// Alpha of the dirt overlay's tint. The tests show it tracks missing hygiene: hygiene 25
        /// gives 0.75, 40 gives 0.6 and 100 gives 0.
        /// </summary>
        private static float DirtAlpha => Host.Find("Dirt").GetComponent<SpriteMeshInstance>().color.a;

        [Fact]
        public void Food_dropped_on_the_unicorn_feeds_it_and_food_dropped_elsewhere_does_not()
        {
            var manager = Home.Start();
            var stats = manager.Status.Stats;

            // A drop off the unicorn. The 3.5 s wait gives any delayed effect time to show before
            // asserting that nothing was eaten and the animator is still Awake.
            Host.Drag(Host.Find("Food"), new Vector2(2.5f, 2));
            Host.Wait(3.5f);
            Assert.Equal(3, Item(manager, "apple").Quantity);
            Assert.Equal("Awake", Home.Unicorn.CurrentState);

            Host.Drag(Host.Find("Food"), OnTheUnicorn);
            // One apple goes, 3 to 2. Food boots at 80 (the bar reads 0.8 in HomeSceneTests), so
            // the apple adds 10, and the bar shows Food / 100, here 0.9.
            Assert.Equal(2, Item(manager, "apple").Quantity);
            Assert.Equal(90, stats.Food.Value, 3);
            Assert.Equal(72, stats.Happiness.Value, 3);
            Assert.Equal(0.9f, Host.Find("FoodBar").GetComponent<Slider>().value, 3);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Scrubbing_cleans_until_the_bonus_and_stroking_pats_until_its_bonus()
        {
            var manager = Home.Start();
            var status = manager.Status;
            // Hygiene boots at zero, so the dirt overlay starts fully opaque when the bath tab
            // shows it.
            Host.Press("BathTab");
            Assert.Equal(1, DirtAlpha);

            // Each scrub adds 25 hygiene, and the dirt alpha follows as 1 − 25/100 = 0.75. The
            // short wait lets the overlay and the sponge particles update.
            Host.Drag(Host.Find("Sponge"), OnTheUnicorn);
            Host.Wait(0.1f);
            Assert.Equal(25, status.SecondaryStats.Hygiene.Value);
            Assert.Equal(0.75f, DirtAlpha, 3);
            Assert.True(Host.Find("Sponge").GetComponent<ParticleSystem>().Emitted > 0);
            // Three more scrubs take hygiene to 100. That pays the full-stat bonus of 5 coins (100
            // to 105) and clears the dirt.
            for (int i = 0; i < 3; i++) Host.Drag(Host.Find("Sponge"), OnTheUnicorn);
            Host.Wait(0.1f);
            Assert.Equal(105, status.Coins.Amount);
            Assert.Equal(0, DirtAlpha);

            // Five strokes across the unicorn fill Pat to 100 and pay its own 5-coin bonus, 105 to
            // 110. The coin label shows it without a wait.
            for (int i = 0; i < 5; i++) Host.Swipe(new Vector2(-1, -1), new Vector2(1, -1));
            Assert.Equal(100, status.SecondaryStats.Pat.Value);
            Assert.Equal(110, status.Coins.Amount);
            Assert.Equal("110", Home.Text("Coins"));
        }

        [Fact]
        public void A_click_over_a_button_does_not_reach_the_unicorn_and_a_click_on_it_does()
        {
            Home.Start();
            // Two Back presses, a second apart, land on the room at −2 × RoomWidth, the room a
            // sleeper starts in according to HomeSceneTests.
            Host.Press("Back");
            Host.Wait(1);
            Host.Press("Back");
            Host.Wait(1);

            // This point sits over a button in that room. The unicorn gets no click trigger, and
            // the IsAsleep check shows the button took the press.
            Host.Click(new Vector2(1.5f, -1.2f));
            Assert.DoesNotContain("click", Home.Unicorn.Triggered);
            Assert.True(Home.Manager.Status.IsAsleep);
            // A point on the unicorn with no button over it does fire the click trigger.
            Host.Click(new Vector2(-1, -1));
            Assert.Contains("click", Home.Unicorn.Triggered);
        }

        [Fact]
        public void The_carousel_moves_between_owned_foods_stops_at_the_ends_and_hides_when_none_are_left()
        {
            var manager = Home.Start();
            // Reads the sprite name of the food on show, so the carousel position is seen by item
            // id.
            string Current() => Host.Find("Food").GetComponent<Image>().sprite.name;

            // Owned foods run apple, carrot, cake. Two steps reach the last one, where the next
            // button is hidden and Find returns null.
            Host.Press("NextFood");
            Host.Press("NextFood");
            Assert.Equal("cake", Current());
            Assert.Null(Host.Find("NextFood"));

            // Cake boots at one, so this drop uses it up. The carousel falls back to carrot, which
            // is now the last owned food, and only the previous button remains.
            Host.Drag(Host.Find("Food"), OnTheUnicorn);
            Assert.Equal("carrot", Current());
            Assert.Null(Host.Find("NextFood"));
            Assert.NotNull(Host.Find("PreviousFood"));

            // The loop ends only once no owned food is left and the food image is gone. The checks
            // after it confirm every item reached zero and the previous arrow is gone too.
            while (Host.Find("Food") != null)
            {
                Host.Drag(Host.Find("Food"), OnTheUnicorn);
                Host.Wait(1.1f);
            }
            Assert.All(manager.Inventory.Items, i => Assert.Equal(0, i.Quantity));
            Assert.Null(Host.Find("PreviousFood"));
        }

        [Fact]
        public void Consuming_needs_an_item_once_and_no_consumable_goes_below_zero()
        {
            // Builds assets without a scene. Here apple starts at zero, since one Add and then one
            // consume leaves 0.
            Host.Reset();
            var assets = new Player.GameAssets();
            var apple = assets.Database.Items.Single(i => i.Id == "apple");
            // With no Item set, Execute throws.
            Assert.Throws<Exception>(() => assets.ConsumeItem.Execute());

            apple.Add(1);
            assets.ConsumeItem.Item = apple;
            assets.ConsumeItem.Execute();
            Assert.Equal(0, apple.Quantity);
            // A second consume of the empty apple throws, and so does a direct Take, so a quantity
            // never drops below zero.
            Assert.Throws<Exception>(() => assets.ConsumeItem.Execute());
            Assert.Throws<Exception>(() => apple.Take());
        }

        [Fact]
        public void A_secondary_stat_locks_at_full_after_its_bonus_and_rearms_at_zero_and_the_bonus_waits_for_its_cooldown()
        {
            Host.Reset();
            var status = new Player.GameAssets().UnicornStatus;
            var hygiene = status.SecondaryStats.Hygiene;
            // Forced to zero so that the Add below crosses from empty to full in one step.
            hygiene.Value = 0;

            // Reaching full pays the 5-coin bonus (from 0 in fresh assets) and locks the stat.
            // Take still lowers it to 50, but the later Add(10) is ignored.
            hygiene.Add(100);
            Assert.False(hygiene.Enabled);
            Assert.Equal(5, status.Coins.Amount);
            hygiene.Take(50);
            hygiene.Add(10);
            Assert.Equal(50, hygiene.Value);

            // Setting zero rearms the stat. Filling it again pays nothing, because the bonus is
            // still in its cooldown.
            hygiene.Value = 0;
            hygiene.Add(100);
            Assert.Equal(5, status.Coins.Amount);

            // Reads the private bonus object and moves its available time one tick into the past.
            // That ends the cooldown without waiting, so the next fill pays, 5 to 10.
            var bonus = (PetStatBonus)typeof(PetSecondaryStat).GetField("_fullStatBonus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(hygiene);
            typeof(PetStatBonus).GetField("_availableTimeInTicks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bonus, DateTime.UtcNow.Ticks - 1);
            hygiene.Value = 0;
            hygiene.Add(100);
            Assert.Equal(10, status.Coins.Amount);
        }

        [Fact]
        public void Dirt_shows_the_missing_hygiene_only_while_hygiene_is_armed()
        {
            var status = Home.Start().Status;
            var control = Host.Find("Unicorn").GetComponent<Assets.Scripts.Home.UnicornAtHomeControl>();

            // Hygiene boots at zero, so +40 leaves 60 missing, and after the refresh the dirt
            // alpha is 0.6.
            status.SecondaryStats.Hygiene.Add(40);
            control.UpdateUnicornDirt();
            Host.Wait(0.1f);
            Assert.Equal(0.6f, DirtAlpha, 3);

            // Filling the stat locks it, so the extra Add(1) changes nothing and the dirt stays
            // cleared at alpha 0.
            status.SecondaryStats.Hygiene.SetFull();
            status.SecondaryStats.Hygiene.Add(1);
            control.UpdateUnicornDirt();
            Host.Wait(0.1f);
            Assert.Equal(0, DirtAlpha);
        }
    }
}
