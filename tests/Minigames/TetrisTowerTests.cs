/*
 * Plays the TetrisTower scene and checks falling, landing, moving, turning, lost pieces and the
 * rising tower. Pieces lists every TetrisPiece, and Falling takes the last one as the piece in
 * play. LandPieces steps frames until a given number of pieces have landed. Start checks that the
 * scene begins empty and that the first piece appears at SpawnY after 2.1 s.
 */
using System.Linq;
using Assets.Scripts.Minigames.TetrisTower;
using UnityEngine;
using Xunit;
using static Player.Scenes.TetrisTowerScene;

namespace Tests.Minigames
{
    /// <summary>TetrisTower played through the player's scene, and its rules.</summary>
    public class TetrisTowerTests
    {
        private static TetrisPiece[] Pieces => Host.LiveComponents().OfType<TetrisPiece>().ToArray();

        private static TetrisPiece Falling => Pieces.Last();

        /// <summary>Waits until the given number of pieces has landed.</summary>
        private static void LandPieces(int count)
        {
            // The cap of 3000 frames stops a piece that never lands from hanging the test; the
            // next line then fails on the count.
            for (int i = 0; i < 3000 && Pieces.Count(p => p.Landed) < count; i++) Host.Frame(Host.FrameTime);
            Assert.Equal(count, Pieces.Count(p => p.Landed));
        }

        private static void Start()
        {
            Scene.Start("TetrisTower", seed: 2);
            Assert.Empty(Pieces);
            Host.Wait(2.1f);
            // A precision of 0 decimals compares the height only to the nearest whole unit.
            Assert.Equal(SpawnY, Falling.transform.position.y, 0);
        }

        [Fact]
        public void Pieces_fall_land_on_the_ground_and_on_each_other_and_score()
        {
            Start();
            LandPieces(3);

            var landed = Pieces.Where(p => p.Landed).ToArray();
            // The first piece rests at least 0.25 above GroundY and each later one on the top of
            // the one before, each check with a 0.1 margin.
            Assert.True(landed[0].Bounds.min.y >= GroundY + 0.25f - 0.1f);
            Assert.True(landed[1].Bounds.min.y >= landed[0].Bounds.max.y - 0.1f);
            Assert.True(landed[2].Bounds.min.y >= landed[1].Bounds.max.y - 0.1f);
            Assert.Equal("3", Home.Home.Text("Score"));
            Assert.False(Falling.Landed);
            Host.Wait(0.1f);
            // After a short wait, AreaUnderPiece sits at the centre of the falling piece's bounds.
            Assert.Equal(Falling.Bounds.center, Host.Find("AreaUnderPiece").transform.position);
        }

        [Fact]
        public void A_tap_turns_the_piece_a_quarter_and_one_that_moved_it_does_not()
        {
            Start();
            // A swipe of 1.5 moves the piece to x 1 without turning it.
            Host.Swipe(Vector2.zero, new Vector2(1.5f, 0));
            Host.Wait(0.1f);
            Assert.Equal(1, Falling.transform.position.x, 3);
            Assert.Equal(0, Falling.transform.rotation.eulerAngles.z);

            // A tap that does not move the piece turns it 90 degrees.
            Host.Click(new Vector2(0, 1), true);
            Assert.Equal(90, Falling.transform.rotation.eulerAngles.z);
        }

        [Fact]
        public void Each_lost_piece_costs_one_heart_and_the_last_heart_ends_the_game()
        {
            Start();
            for (int lost = 1; lost <= 3; lost++)
            {
                // Two swipes of 3 push the piece off the tower, and six seconds let it fall and be
                // counted as lost.
                Host.Swipe(Vector2.zero, new Vector2(3, 0));
                Host.Swipe(Vector2.zero, new Vector2(3, 0));
                Host.Wait(6);
                Assert.Null(Host.Find("Heart" + lost));
                // Hearts are removed in order, and the next one is still shown until the third is
                // lost.
                Assert.Equal(lost == 3 ? null : "Heart" + (lost + 1), Host.Find("Heart" + (lost + 1))?.name);
            }

            Assert.Equal("Game over", Home.Home.Text("Title"));
            Host.Wait(6);
            // Six seconds after the game ends, no piece is left above y 0.
            Assert.DoesNotContain(Pieces, p => p.transform.position.y > 0);
        }

        [Fact]
        public void A_growing_tower_raises_the_spawn_point_and_the_camera()
        {
            Start();
            var manager = Host.LiveComponents().OfType<GameManager>().Single();
            int landed = 0;
            while (manager.MaxHeight == 0) LandPieces(++landed);

            Host.Wait(0.1f);
            Assert.Equal(SpawnY + manager.MaxHeight, Falling.transform.position.y, 0);
            Host.Wait(1);
            // The camera rises to a height between half and all of the tower's height.
            Assert.InRange(Camera.main.transform.position.y, manager.MaxHeight / 2, manager.MaxHeight);
        }
    }
}
