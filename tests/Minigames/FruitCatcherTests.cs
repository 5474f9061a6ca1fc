/*
 * Plays the FruitCatcher scene and checks catching, bombs, the basket's limits and the end of the
 * game. Start waits out the countdown so the spawners are running. Drop asks the single spawner of
 * a type for one object and places it at a point, upright, so a test can aim fruit or a bomb at
 * the basket. Tests that count points first stop the fruit spawner, so random fruit cannot change
 * the score.
 */
using System.Linq;
using Assets.Scripts.Minigames.FruitCatcher;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Minigames
{
    /// <summary>FruitCatcher played through the player's scene, and its catching rules.</summary>
    public class FruitCatcherTests
    {
        private static Player.GameAssets Assets => Player.Game.Assets;

        private static Transform Basket => Host.Find("Basket").transform;

        /// <summary>The scene after its countdown, with the spawners running.</summary>
        private static void Start()
        {
            Scene.Start("FruitCatcher");
            // The countdown begins at 3; waiting 3.5 s passes it with half a second to spare.
            Assert.Equal("3", Home.Home.Text("Countdown"));
            Host.Wait(3.5f);
        }

        private static GameObject Drop<T>(float x, float y) where T : Spawner
        {
            // Single fails if the scene has no spawner of this type or more than one.
            var spawned = Host.LiveComponents().OfType<T>().Single().Spawn();
            spawned.transform.position = new Vector2(x, y);
            spawned.transform.rotation = Quaternion.identity;
            return spawned;
        }

        [Fact]
        public void The_basket_moved_under_falling_fruit_catches_it_and_the_timer_ends_the_game()
        {
            Start();
            // The first active fruit above y 0 is still high enough for the basket to reach it.
            var fruit = Host.LiveComponents().OfType<FallingFruit>().First(f => f.gameObject.activeInHierarchy && f.transform.position.y > 0);
            Host.Click(new Vector2(fruit.transform.position.x, 0), true);
            Host.Wait(0.2f);
            // After 0.2 s the basket has moved under the fruit, to 3 decimals.
            Assert.Equal(fruit.transform.position.x, Basket.position.x, 3);

            Host.Wait(3);
            Assert.NotEqual("0", Home.Home.Text("Score"));
            Assert.Contains(Host.LiveComponents().OfType<TextMeshProUGUI>(), t => t.text == "+1" && t.gameObject.activeInHierarchy);

            // Thirty more seconds run the timer out, and the final score must match the score
            // shown.
            Host.Wait(30);
            Assert.Equal("0", Home.Home.Text("Timer"));
            Assert.Equal(Home.Home.Text("Score"), Home.Home.Text("FinalScore"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void A_bomb_in_the_basket_takes_five_but_never_below_zero()
        {
            Start();
            Host.LiveComponents().OfType<FruitSpawner>().Single().StopSpawning();
            // With 3 points a bomb's -5 would give -2, which the score holds at 0.
            Assets.FruitCatcherScore.Add(3);

            // The bomb is dropped low, straight over the basket, so it lands within the one-second
            // wait.
            Drop<BombSpawner>(Basket.position.x, -2.5f);
            Host.Wait(1);

            Assert.Equal(0, Assets.FruitCatcherScore.Score);
            Assert.Contains(Host.LiveComponents().OfType<TextMeshProUGUI>(), t => t.text == "-5" && t.faceColor == Color.red);
        }

        [Fact]
        public void Fruit_that_only_touches_the_basket_rim_falls_past_without_scoring()
        {
            Start();
            Host.LiveComponents().OfType<FruitSpawner>().Single().StopSpawning();
            // Placed 1.05 to the right of the basket centre, the fruit meets only the rim. After 2
            // s it is inactive and has scored nothing.
            var fruit = Drop<FruitSpawner>(Basket.position.x + 1.05f, -2.5f);

            Host.Wait(2);

            Assert.Equal(0, Assets.FruitCatcherScore.Score);
            Assert.False(fruit.activeSelf);
        }

        [Fact]
        public void The_basket_stays_inside_the_screen()
        {
            Start();
            // The world x of the screen's right edge.
            var right = Camera.main.ViewportToWorldPoint(Vector3.one).x;

            Host.Click(new Vector2(right - 0.01f, 0), true);
            Host.Wait(0.2f);
            Assert.Equal(right - 0.01f, Basket.position.x, 2);

            // A point 3 units past the edge is clamped, so the basket stops at the edge.
            Host.Click(new Vector2(right + 3, 0), true);
            Host.Wait(0.2f);
            Assert.Equal(right, Basket.position.x, 2);
        }

        [Fact]
        public void At_the_end_the_spawners_clear_what_falls_and_stop()
        {
            Start();
            // Three seconds give the spawners time to put something in the air.
            Host.Wait(3);
            Assert.Contains(Host.LiveComponents().OfType<Spawned>(), s => s.gameObject.activeInHierarchy);

            // Raising the end event directly ends the game without waiting out the timer.
            Assets.MinigameEnd.Raise();
            Host.Wait(5);

            Assert.DoesNotContain(Host.LiveComponents().OfType<Spawned>(), s => s.gameObject.activeInHierarchy);
        }
    }
}
