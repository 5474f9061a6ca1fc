/*
 * Checks the scrolling backgrounds of the InfiniteClimber and FruitCatcher scenes by moving the
 * camera or clicking and then running frames: layers that follow the camera by a share and wrap
 * back past a top limit, a SpriteCycle of three hills, and clouds kept around a CloudGenerator.
 * The follow camera is switched off first, so only the test moves the camera.
 */
using System.Linq;
using Assets.Scripts.Minigames.Common;
using UnityEngine;
using Xunit;

namespace Tests.Helpers
{
    /// <summary>The moving backgrounds: parallax, the sprite cycle, the clouds.</summary>
    public class BackgroundHelperTests
    {
        [Fact]
        public void Backgrounds_move_by_their_share_of_the_camera_or_target_and_wrap_past_their_limit()
        {
            Scene.Start("InfiniteClimber");
            var camera = Camera.main.transform;
            var star = Host.Find("Star1").transform;
            var background = Host.Find("Background").transform;
            Camera.main.GetComponent<FollowCameraBehaviour>().Following = false;

            camera.position += new Vector3(0, 0.6f, 0);
            Host.Frame(Host.FrameTime);
            Assert.Equal(0.9f, star.localPosition.y, 3);
            Assert.Equal(0.1f * 0.5f * 0.6f, background.position.y, 3);

            camera.position += new Vector3(0, 30, 0);
            // The loop runs until the background passes 10, at most 100 frames; one frame more
            // must bring it back between 0 and 1.
            for (int i = 0; i < 100 && background.position.y <= 10; i++) Host.Frame(Host.FrameTime);
            Host.Frame(Host.FrameTime);
            Assert.InRange(background.position.y, 0, 1);

            // One placed above zero keeps its height until the camera rises.
            var high = new GameObject("High").AddComponent<CircularBackgroundCamera>();
            high.MainCamera = Camera.main;
            high.Speed = 1;
            high.TopLimit = 100;
            high.ParallaxAmount = 0.5f;
            high.transform.position = new Vector3(0, 2, 0);
            Host.Frame(Host.FrameTime);
            Assert.Equal(2, high.transform.position.y, 3);
            camera.position += new Vector3(0, 1, 0);
            Host.Frame(Host.FrameTime);
            // 2.5 is the starting 2 plus the 1-unit camera rise times the parallax of 0.5; the
            // 30.6 units the camera moved before this layer existed don't count.
            Assert.Equal(2.5f, high.transform.position.y, 3);

            Scene.Start("FruitCatcher");
            var hills = Host.Find("Hills").transform;
            Host.Click(new Vector2(2, 0), true);
            Host.Wait(0.1f);
            Assert.Equal(-3.8f * 0.65f, hills.localPosition.y, 3);
            Assert.Equal(1, Host.Find("Hill1").transform.localPosition.x, 3);
        }

        [Theory]
        [InlineData(8f, 0.5f, 3f, 5.5f)]
        [InlineData(-3f, 4.5f, -0.5f, 2f)]
        public void The_sprite_cycle_keeps_its_strip_contiguous_by_moving_the_sprite_that_left_to_the_other_end(float position, float first, float second, float third)
        {
            Scene.Start("FruitCatcher");
            // No frame runs before the check, so setting position is expected to move the hills at
            // once.
            Host.LiveComponents().OfType<SpriteCycle>().Single().position = position;

            // Both rows keep the hills 2.5 apart; at -3 Hill1 has gone to the far end, 4.5, after
            // Hill3 at 2. Rounding to three places keeps float error out of the comparison.
            Assert.Equal(new[] { first, second, third }, new[] { "Hill1", "Hill2", "Hill3" }.Select(h => Host.Find(h).transform.localPosition.x).Select(x => (float)System.Math.Round(x, 3)));
        }

        [Fact]
        public void Clouds_drift_right_and_come_back_in_the_upper_half_when_they_leave_the_area()
        {
            Scene.Start("InfiniteClimber");
            var clouds = Host.LiveComponents().OfType<SpriteRenderer>().Where(r => r.sprite.name.StartsWith("cloud")).ToList();
            var generator = Host.LiveComponents().OfType<CloudGenerator>().Single().transform.position;
            clouds[0].transform.position = generator;
            Host.Wait(1);
            // Within one decimal, a cloud drifts 0.5 to the right in one second.
            Assert.Equal(generator.x + 0.5f, clouds[0].transform.position.x, 1);

            clouds[0].transform.position = new Vector2(0, generator.y - 6);
            clouds[1].transform.position = new Vector2(3, generator.y);
            // One cloud sits 6 below the generator and one off to the side; after one frame both
            // are expected back near it.
            Host.Frame(Host.FrameTime);

            foreach (var cloud in clouds.Take(2))
            {
                Assert.InRange(cloud.transform.position.y, generator.y, generator.y + 5);
                Assert.InRange(cloud.transform.position.x, generator.x - 3, generator.x + 3);
            }
        }
    }
}
