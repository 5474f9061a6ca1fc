/*
 * Climbs the InfiniteClimber scene by tapping the left or right half of the screen, and checks
 * scoring, bombs, the camera and the reuse of levels. Shown reads where active sprites of one name
 * are drawn. LevelY turns a level index into a height. Safe uses both to judge whether the
 * platform at x -2 or 2 on a level has a bomb over it, and Step taps the side it picks and waits
 * out the jump. The last theory calls PlatformLevel.Randomize directly, with no scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Minigames.InfiniteClimber;
using UnityEngine;
using Xunit;
using Level = Assets.Scripts.Minigames.InfiniteClimber.InfiniteClimberGameManager.PlatformLevel;

namespace Tests.Minigames
{
    /// <summary>InfiniteClimber played through the player's scene, and its level rules.</summary>
    public class InfiniteClimberTests
    {
        private static Player.GameAssets Assets => Player.Game.Assets;

        private static IEnumerable<Vector3> Shown(string sprite) =>
            Host.LiveComponents().OfType<SpriteRenderer>().Where(r => r.gameObject.activeInHierarchy && r.sprite.name == sprite).Select(r => r.transform.position);

        /// <summary>
        /// Level 2 lies at FirstLevelY plus twice LevelHeight.
        /// </summary>
        private static float LevelY(int level) => Player.Scenes.InfiniteClimberScene.FirstLevelY + level * Player.Scenes.InfiniteClimberScene.LevelHeight;

        /// <summary>Whether a side of a level has a platform with no bomb over it.</summary>
        private static bool Safe(int level, float x) =>
            Shown("platform").Any(p => p.x == x && p.y == LevelY(level)) && !Shown("bomb").Any(b => b.x == x && Mathf.Abs(b.y - LevelY(level)) < 1);

        /// <summary>Taps the side of the next level that is safe, or else the other one, and waits out the jump.</summary>
        private static void Step(int level, bool safe)
        {
            // Only the left side is checked. If its safety matches what is wanted, the tap goes
            // left (-1); otherwise it goes right (1). For example, safe wanted with the left side
            // unsafe gives right.
            var side = Safe(level, -2) == safe ? -1 : 1;
            // Tapping at the camera's height keeps the tap on screen as the camera climbs.
            Host.Click(new Vector2(side, Camera.main.transform.position.y));
            Host.Wait(0.6f);
        }

        [Fact]
        public void Tapping_the_safe_side_climbs_one_level_a_tap_and_the_camera_follows()
        {
            Scene.Start("InfiniteClimber", seed: 7);
            for (int level = 0; level < 6; level++) Step(level, true);

            Assert.Equal(6, Assets.InfiniteClimberScore.Score);
            Assert.Equal("6", Home.Home.Text("Score"));
            // Six jumps end on level 5, with the unicorn standing 0.5 above its platforms.
            Assert.Equal(LevelY(5) + 0.5f, Host.Find("Unicorn").transform.position.y, 3);
            Assert.True(Camera.main.transform.position.y > LevelY(4));
            Assert.Null(Host.Find("Content"));
        }

        [Fact]
        public void Clicks_during_a_jump_do_nothing()
        {
            Scene.Start("InfiniteClimber", seed: 7);
            // The second click comes while the first jump is still running, so only one level is
            // scored.
            var side = Safe(0, -2) ? -1 : 1;
            Host.Click(new Vector2(side, 0));
            Host.Click(new Vector2(-side, 0));
            Host.Wait(1);
            Assert.Equal(1, Assets.InfiniteClimberScore.Score);
        }

        [Fact]
        public void A_step_onto_a_bomb_explodes_it_and_the_fall_ends_the_game()
        {
            // Tries seeds from 1 upward until level 0 shows a bomb at the height a bomb sits over
            // a platform.
            for (int seed = 1; ; seed++)
            {
                Scene.Start("InfiniteClimber", seed: seed);
                if (Shown("bomb").Any(b => b.y == LevelY(0) + 0.85f)) break;
            }
            var bombX = Shown("bomb").First(b => b.y == LevelY(0) + 0.85f).x;

            Host.Click(new Vector2(bombX, 0));
            Host.Wait(0.6f);
            Assert.Equal(bombX, Host.Find("Explosion").transform.position.x);
            Assert.Contains("explode", Host.Find("Explosion").GetComponent<Animator>().Triggered);
            // The camera's height is saved before the fall, and it must not follow the unicorn
            // down.
            var camera = Camera.main.transform.position.y;
            Host.Click(new Vector2(-bombX, 0));
            Host.Wait(1.5f);

            Assert.Equal(0, Assets.InfiniteClimberScore.Score);
            Assert.Equal("Game over", Home.Home.Text("Title"));
            Assert.Equal(camera, Camera.main.transform.position.y, 3);
        }

        [Fact]
        public void Levels_left_behind_are_reused_on_top_so_the_levels_ahead_stay_in_order()
        {
            Scene.Start("InfiniteClimber", seed: 7);
            for (int level = 0; level < 6; level++) Step(level, true);

            // Eight distinct platform heights remain after six steps: levels 4 to 11, since
            // Range(4, 8) counts eight from 4.
            var levels = Shown("platform").Select(p => p.y).Distinct().OrderBy(y => y).ToList();
            Assert.Equal(8, levels.Count);
            Assert.Equal(Enumerable.Range(4, 8).Select(LevelY), levels);
            // Counting inactive renderers as well, there are at most 16 platforms, two sides for
            // each of eight levels, so levels are moved rather than created.
            Assert.True(Host.LiveComponents().Count(c => c is SpriteRenderer r && r.sprite.name == "platform") <= 16);
        }

        [Theory]
        [InlineData(0f, 1f)]
        [InlineData(0.5f, 0.5f)]
        [InlineData(1f, 1f)]
        [InlineData(0f, 0f)]
        public void A_random_level_always_has_a_safe_side_and_bombs_only_on_platforms(float platformChance, float bombChance)
        {
            // Seeding UnityEngine.Random makes the 500 draws repeat. The data include no platforms
            // and all bombs, the extremes where a safe side must still be kept.
            UnityEngine.Random.InitState(3);
            var chances = new InfiniteClimberGameManager.PlatformChances { PlatformChance = platformChance, BombChance = bombChance };
            // One level object is reused across all draws, so each Randomize call must set every
            // flag again rather than build on the last draw.
            var level = new Level();
            for (int i = 0; i < 500; i++)
            {
                level.Randomize(chances);
                Assert.True(level.CanStepLeft || level.CanStepRight);
                Assert.True(!level.HasBombLeft || level.HasPlatformLeft);
                Assert.True(!level.HasBombRight || level.HasPlatformRight);
            }
        }
    }
}
